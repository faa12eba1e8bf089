/*
 * Checks the mediator as RegisterDtoMediator sets it up. A validation failure, a
 * DtoDomainException or any other exception does not reach the caller. Each leaves the result null
 * and sends scripts to the browser through IChromiumWebBrowserProxy, and only the unexpected
 * exception is logged. The Browser from ServicesTests records each script it is sent, and Log
 * keeps every exception passed to LogError.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer;
using Dto.Revit.Addin.Framework.Mediator;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Addin.Framework.Validations;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Infrastructure.Mediator;
using Dto.Revit.Core.Addin.Infrastructure.Services;

namespace Dto.Revit.Core.Addin.Tests.Infrastructure;

public sealed class MediatorTests
{
    public sealed class Order : IDtoRequest<Receipt>
    {
        public string RequestId { get; set; } = "";
        public string Item { get; set; } = "";
    }

    public sealed class Receipt
    {
        public string Item { get; set; } = "";
    }

    internal sealed class OrderHandler : IRequestHandler<Order, Receipt>
    {
        /// <summary>
        /// 'sold out' raises a domain error and 'broken' an unexpected one. Any other item
        /// succeeds.
        /// </summary>
        public Task<Receipt> Handle(Order request, CancellationToken cancellationToken) => request.Item switch
        {
            "sold out" => throw new DtoDomainException("sold_out", "Sold out."),
            "broken" => throw new InvalidOperationException("broken"),
            _ => Task.FromResult(new Receipt { Item = request.Item })
        };
    }

    internal sealed class OrderValidator : AbstractValidator<Order>
    {
        /// <summary>
        /// An empty item fails here, before the handler runs.
        /// </summary>
        public OrderValidator() => RuleFor(x => x.Item).Must(x => x != "").WithErrorCode("empty_item").WithMessage("No item.");
    }

    internal sealed class Log : List<Exception>, ILogger
    {
        public void LogInformation(string message) { }
        public void LogWarning(string message) { }
        public void LogError(Exception exception) => Add(exception);
    }

    [Theory]
    [InlineData("tea", null)]
    [InlineData("", "validationError', {\"requestId\":\"r1\",\"status\":400,\"title\":\"One or more validation errors occurred.\",\"detail\":null,\"errors\":{\"empty_item\":[\"No item.\"]}")]
    [InlineData("sold out", "domainErrorOccurred', {\"requestId\":\"r1\",\"status\":406,\"title\":\"sold_out\",\"detail\":\"Sold out.\"")]
    [InlineData("broken", "internalServerErrorOccured', {\"requestId\":\"r1\",\"status\":500,\"title\":\"Internal Server Error\"")]
    public async Task Errors_of_validation_handlers_and_bugs_are_emitted_on_the_notification_bus(string item, string? error)
    {
        var browser = new ServicesTests.Browser();
        var log = new Log();
        var services = new ServiceCollection();
        services.RegisterSingleton<IAssemblyCollection>(new AssemblyCollection { typeof(MediatorTests).Assembly });
        services.RegisterSingleton<IChromiumWebBrowserProxy>(browser);
        services.RegisterSingleton<ILogger>(log);
        services.RegisterTransient<IEventBusBuilder, RevitToBrowserMessageBuilder>();
        services.RegisterDtoMediator();

        // The handler and validator are found by scanning the test assembly given in
        // IAssemblyCollection.
        var receipt = await services.BuildContainer().GetService<IMediator>().Send(new Order { RequestId = "r1", Item = item });

        Assert.Equal(error is null ? item : null, receipt?.Item);
        // A failure sends three scripts and success sends none. Every script after the first emits
        // on notificationEventBus.
        Assert.Equal(error is null ? 0 : 3, browser.Count);
        Assert.All(browser.Skip(1), script => Assert.StartsWith("notificationEventBus.emit('", script));
        // The last script holds the problem details as JSON: 400 with errors keyed by code, 406
        // with the domain code as title, or a fixed 500 title, each carrying the request id.
        Assert.Contains(error ?? "-", browser.LastOrDefault() ?? "-");
        // Only the unexpected exception is logged. Validation and domain errors are not.
        Assert.Equal(item == "broken" ? 1 : 0, log.Count);
    }
}
