/*
 * WPF window that hosts the add-in's web front end next to Revit. The constructor sizes it and
 * places it against the right screen edge, then moves the browser control into its grid; on Loaded
 * it sets the URL and registers six Revit controllers with the browser builder. On every
 * ViewActivated event the current view is emitted, but the document only when its title changes;
 * Dispose removes that subscription. Thumbs, the drag area and the buttons handle moving and
 * resizing.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Domain.Configuration;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;
using Dto.Revit.Core.Addin.Entrypoint.RevitCommands;
using Dto.Revit.Core.Addin.Entrypoint.WebBrowser;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Interfaces;

namespace Dto.Revit.Core.Addin.Entrypoint.Views
{
  public partial class DtoFrontendWindow : Window, IDisposable
  {
    private readonly IDtoServiceProvider serviceProvider;
    private readonly string browserUrl;
    private readonly UIApplication uiApplication;
    /// <summary>
    /// Last document title seen; each ViewActivated document's title is compared against it.
    /// </summary>
    private string documentTitle;

    public DtoFrontendWindow(ExternalCommandData externalCommandData, string browserUrl)
    {
      // Requires an open document, since ActiveUIDocument is dereferenced directly.
      this.documentTitle = externalCommandData.Application.ActiveUIDocument.Document.Title;
      this.browserUrl = browserUrl;
      this.uiApplication = externalCommandData.Application;
      // Until Dispose removes this handler, the Revit application holds a reference to this window
      // through it.
      this.uiApplication.ViewActivated += OnDocumentChanged;

      this.Loaded += this.MainWindow_Loaded;
      // InitializeComponent must run before MainGrid is used further down.
      this.InitializeComponent();
      // Manual startup location makes the window honour the Left and Top that HandleResizing
      // computes.
      this.WindowStartupLocation = WindowStartupLocation.Manual; 
      this.KeyDown += this.OpenDevToolsOnF12KeyDown;

      // We set the window based on the available space on the user machine.
      HandleResizing(SystemParameters.WorkArea.Width * 0.47,SystemParameters.WorkArea.Height) ;

      this.serviceProvider = RevitAddin.Build();
      
      var browser = this.serviceProvider.GetService<IWebBrowserBuilder>().GetBrowser();

      // A WPF element can have only one parent, so if the browser control still sits in another
      // Panel it is detached first.
      if (browser is FrameworkElement fe && fe.Parent is Panel panel)
          panel.Children.Remove(fe);

      Grid.SetRow(browser, 1);
      Grid.SetColumn(browser, 0);
      this.MainGrid.Children.Add(browser);
    }

    /// <summary>
    /// Runs after the window has loaded, so the browser is already in this window's grid when it is
    /// configured.
    /// </summary>
    private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
    {
      await this.InitializeBrowser();
    }

    private async Task InitializeBrowser()
    {
      var browserBuilder = this.serviceProvider.GetService<IWebBrowserBuilder>();
      // The URL setup is awaited before any controller is registered.
      await browserBuilder.SetupBrowserConfiguration(this.browserUrl);

      // Each registration is chained on the previous call's return value; all six controllers come
      // from this window's provider, and each one is registered under its interface type.
      browserBuilder
        .RegisterRevitControllerSharedObject<IRevitDetailDrawingController>(
          serviceProvider.GetService<IRevitDetailDrawingController>())
        .RegisterRevitControllerSharedObject<IRevitDocController>(
          serviceProvider.GetService<IRevitDocController>())
        .RegisterRevitControllerSharedObject<IRevitAddinController>(
          serviceProvider.GetService<IRevitAddinController>())
        .RegisterRevitControllerSharedObject<IRevitViewsController>(
          serviceProvider.GetService<IRevitViewsController>())
        .RegisterRevitControllerSharedObject<IDetailLibraryController>(
          serviceProvider.GetService<IDetailLibraryController>())
        .RegisterRevitControllerSharedObject<ISmartClassificationController>(
          serviceProvider.GetService<ISmartClassificationController>());
    }

    /// <summary>
    /// F12 opens the browser's developer tools; other keys are ignored.
    /// </summary>
    private void OpenDevToolsOnF12KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key != Key.F12)
        return;

      this.serviceProvider.GetService<IWebBrowserBuilder>().ShowDevTools();
    }

    /// <summary>
    /// This fires on every view activation, including switches between views of one document, so
    /// the view is emitted every time while the document emit depends on the title check.
    /// </summary>
    private void OnDocumentChanged(object sender, ViewActivatedEventArgs e)
    {
      this.serviceProvider.GetService<IRevitViewsController>().EmitCurrentRevitView();
      
      EmitCurrentRevitDocument(e.Document.Title);
    }
    private void EmitCurrentRevitDocument(string newDocumentTitle)
    {
      // string.Equals compares ordinally and case-sensitively; switching between two documents
      // both titled A emits nothing.
      if(newDocumentTitle.Equals(this.documentTitle))
        return;

      this.documentTitle = newDocumentTitle;
      this.serviceProvider.GetService<IRevitDocController>().EmitCurrentRevitDocument();
    }

    /// <summary>
    /// Closing handler that removes the ViewActivated subscription.
    /// </summary>
    private void OnClosing(object obj, CancelEventArgs e)
    {
      this.Dispose();
    }

    public void Dispose()
    {
      // Removing a handler that is not attached has no effect, so calling Dispose again, as
      // CloseWindow does after Close, changes nothing.
      this.uiApplication.ViewActivated -= OnDocumentChanged;
    }
    private void CloseWindow(object sender, RoutedEventArgs e)
    {
      Close();
      Dispose();
    }

    /// <summary>
    /// DragMove returns only after the mouse button is released; a maximized window is then set
    /// back to Normal.
    /// </summary>
    private void ControlGrid_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (e.LeftButton != MouseButtonState.Pressed) return;
      DragMove();

      if (WindowState == WindowState.Maximized)
      {
        this.WindowState = WindowState.Normal;
      }
    }

    /// <summary>
    /// Docks the window against the right edge, adjusted for the taskbar. Example: screen 1920×1080
    /// with a 40-high bottom taskbar gives a 1920×1040 work area; the 0.47 width is 902.4, Left =
    /// 1920 − 902.4 = 1017.6, and Top = 1080 − 1040 − 40 = 0.
    /// </summary>
    private void HandleResizing(double width, double height)
    {
      Width = width;
      Height = height;

      // Epsilon to handle floating point precision issues
      double e = 0.01;
      // Screen size minus work-area size gives the taskbar's thickness on each axis.
      double verticalSideBarSize = SystemParameters.PrimaryScreenHeight - SystemParameters.WorkArea.Height;
      double horizontalSideBarSize = SystemParameters.PrimaryScreenWidth - SystemParameters.WorkArea.Width;

      // The 0.01 tolerance applies only to the Bottom and Right comparisons; Top and Left are
      // tested against exactly zero.
      bool isTaskbarAtBottom = Math.Abs(SystemParameters.WorkArea.Bottom - SystemParameters.PrimaryScreenHeight) > e && Math.Abs(SystemParameters.WorkArea.Top) == 0;
      bool isTaskbarAtTop = SystemParameters.WorkArea.Top > 0 && Math.Abs(SystemParameters.WorkArea.Bottom - SystemParameters.PrimaryScreenHeight) < e;
      bool isTaskbarAtRight = Math.Abs(SystemParameters.WorkArea.Right - SystemParameters.PrimaryScreenWidth) > e && Math.Abs(SystemParameters.WorkArea.Left) == 0;

      if (isTaskbarAtBottom)
      {
        Left = SystemParameters.PrimaryScreenWidth - Width;
        Top = SystemParameters.PrimaryScreenHeight - Height - verticalSideBarSize;
      }
      else if (isTaskbarAtTop)
      {
        Left = SystemParameters.PrimaryScreenWidth - Width;
        Top = verticalSideBarSize;
      }
      else if (isTaskbarAtRight)
      {
        // With a right-hand taskbar the window moves left by the taskbar's width so it ends at the
        // taskbar edge.
        Left = SystemParameters.PrimaryScreenWidth - Width - horizontalSideBarSize;
        Top = SystemParameters.PrimaryScreenHeight - Height;
      }
      else
      {
        // All other layouts, including a left-hand taskbar, place the window against the right and
        // bottom screen edges.
        Left = SystemParameters.PrimaryScreenWidth - Width;
        Top = SystemParameters.PrimaryScreenHeight - Height;
      }
    }

    #region Custom Window Controls

    /// <summary>
    /// Bottom and right edges change only the size; the window's origin stays put.
    /// </summary>
    private void Thumb_DragDelta_Bottom(object sender, DragDeltaEventArgs e)
    {
        this.Height += e.VerticalChange;
    }
    private void Thumb_DragDelta_Right(object sender, DragDeltaEventArgs e)
    {
      this.Width += e.HorizontalChange;
    }

    /// <summary>
    /// Left and top edges change size against position so the opposite edge stays fixed: dragging
    /// left by 20 gives Width +20 and Left −20.
    /// </summary>
    private void Thumb_DragDelta_Left(object sender, DragDeltaEventArgs e)
    {
      this.Width -= e.HorizontalChange;
      this.Left += e.HorizontalChange;
    }

    private void Thumb_DragDelta_Top(object sender, DragDeltaEventArgs e)
    {
      this.Height -= e.VerticalChange;
      this.Top += e.VerticalChange;
    }

    /// <summary>
    /// Corner thumbs combine the rules of their two edges.
    /// </summary>
    private void Thumb_DragDelta_BottomRight(object sender, DragDeltaEventArgs e)
    {
      this.Width += e.HorizontalChange;
      this.Height += e.VerticalChange;
    }

    private void Thumb_DragDelta_BottomLeft(object sender, DragDeltaEventArgs e)
    {
      this.Width -= e.HorizontalChange;
      this.Height += e.VerticalChange;
      this.Left += e.HorizontalChange;
    }

    private void Thumb_DragDelta_TopLeft(object sender, DragDeltaEventArgs e)
    {
      this.Width -= e.HorizontalChange;
      this.Height -= e.VerticalChange;
      this.Top += e.VerticalChange;
      this.Left += e.HorizontalChange;
    }

    private void Thumb_DragDelta_TopRight(object sender, DragDeltaEventArgs e)
    {
      this.Width += e.HorizontalChange;
      this.Height -= e.VerticalChange;
      this.Top += e.VerticalChange;
    }
    /// <summary>
    /// Restores the docked 47% layout; WindowState is not changed.
    /// </summary>
    private void MaximizeWindow(object sender, RoutedEventArgs e)
    {
      HandleResizing(SystemParameters.WorkArea.Width * 0.47, SystemParameters.WorkArea.Height);

    }

    /// <summary>
    /// Shrinks to a strip 25% of the work-area width and 90 tall, docked by the same taskbar rules;
    /// with a 40-high bottom taskbar on a 1080 screen, Top = 1080 − 90 − 40 = 950.
    /// </summary>
    private void MinimizeWindow(object sender, RoutedEventArgs e)
    {
      HandleResizing(SystemParameters.WorkArea.Width * 0.25, 90 );
    }

    #endregion



  }
}
