/*
 * Carries no data; raising the event is itself the signal.
 */
namespace Ayuda.Events {
	public class ItemValueChangeEventArg : System.EventArgs {
		public ItemValueChangeEventArg() {
		}
	}
}
