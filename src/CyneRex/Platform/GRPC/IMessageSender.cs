/*
 * Sends one message of type T asynchronously; callers await the returned task.
 */
using System.Threading.Tasks;

namespace CyneRex.Platform.GRPC {
	public interface IMessageSender<T> {
		Task Send(T message);
	}
}
