#nullable enable
using System;
using System.Threading.Tasks;

namespace CyneRex.Platform.GRPC {
  /// <summary>
  /// Можно передавать как в producer, когда не хотим лочить его построение бакэнд действиями отправки (а <see cref="MessageSender{T}"/> может быть явно дереференснут)
  /// </summary>
  public class MessageSender<T> : IMessageSender<T> {
    private readonly Func<T, Task> func_;

    /// <summary>
    /// The handler's own task is returned unchanged on every send.
    /// </summary>
    public MessageSender(Func<T, Task> func)
    => func_ = func;

    /// <summary>
    /// Each send queues the synchronous handler on the thread pool, so the returned task completes,
    /// or faults, only after the handler finishes.
    /// </summary>
    public MessageSender(Action<T> func)
    => func_ = x => Task.Run(() => func(x));

    public Task Send(T message) => func_(message);
  }
}
