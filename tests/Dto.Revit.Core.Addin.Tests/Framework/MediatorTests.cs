/*
 * Checks that DtoMediator finds handlers by scanning the assemblies in IAssemblyCollection and
 * builds them from the container. The handlers here are never registered, so the scan has to find
 * them in the test assembly. Every handler writes to the singleton Log, and the entries show which
 * ones ran. Send reaches the single Ping handler, and Publish reaches each Pinged handler.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer;
using Dto.Revit.Addin.Framework.Mediator;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Core.Addin.Tests.Framework;

public sealed class MediatorTests
{
    /// <summary>
    /// A dedicated type, so the container can register and inject it by type.
    /// </summary>
    public sealed class Log : List<string> { }

    public sealed class Ping : IDtoRequest<Pong>
    {
        public string RequestId { get; set; } = "";
        public bool Fail { get; set; }
    }

    public sealed class Pong
    {
        public string RequestId { get; set; } = "";
    }

    public sealed class Pinged : INotification { }

    internal sealed class PingHandler(Log log) : IRequestHandler<Ping, Pong>
    {
        public Task<Pong> Handle(Ping request, CancellationToken cancellationToken)
        {
            if (request.Fail)
            {
                throw new ArgumentException("bad ping");
            }

            log.Add("ping");
            return Task.FromResult(new Pong { RequestId = request.RequestId });
        }
    }

    internal sealed class FirstPingedHandler(Log log) : INotificationHandler<Pinged>
    {
        public Task Handle(Pinged notification, CancellationToken cancellationToken)
        {
            log.Add("first");
            return Task.CompletedTask;
        }
    }

    internal sealed class SecondPingedHandler(Log log) : INotificationHandler<Pinged>
    {
        public Task Handle(Pinged notification, CancellationToken cancellationToken)
        {
            log.Add("second");
            return Task.CompletedTask;
        }
    }

    private static (IMediator, Log) CreateMediator()
    {
        var log = new Log();
        var services = new ServiceCollection();
        // The log instance is registered under its own type, Log, which the handlers' constructors
        // ask for.
        services.RegisterSingleton(log);
        services.RegisterSingleton<IAssemblyCollection>(new AssemblyCollection { typeof(MediatorTests).Assembly });
        services.RegisterSingleton<IMediator, DtoMediator>();
        return (services.BuildContainer().GetService<IMediator>(), log);
    }

    [Fact]
    public async Task Send_runs_the_handler_found_in_the_assemblies_and_Publish_reaches_every_notification_handler()
    {
        (IMediator mediator, Log log) = CreateMediator();

        Pong pong = await mediator.Send(new Ping { RequestId = "r1" });
        await mediator.Publish(new Pinged());

        Assert.Equal("r1", pong.RequestId);
        // Send has finished before Publish starts, so 'ping' is always first.
        Assert.Equal("ping", log[0]);
        // The order of notification handlers is not pinned, so their two entries are sorted before
        // comparing.
        Assert.Equal(["first", "second"], log.Skip(1).OrderBy(entry => entry));
    }

    [Fact]
    public async Task Handler_exceptions_reach_the_caller_as_thrown()
    {
        (IMediator mediator, _) = CreateMediator();

        // The plain mediator does not wrap failures: the handler's own ArgumentException comes
        // back with its message.
        var exception = await Assert.ThrowsAsync<ArgumentException>(() => mediator.Send(new Ping { Fail = true }));

        Assert.Equal("bad ping", exception.Message);
    }
}
