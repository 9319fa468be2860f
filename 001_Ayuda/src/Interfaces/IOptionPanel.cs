/*
 * The contract for option pages: save, load, a title, and events for hover hints and value
 * changes, typed by the delegates below.
 */
using Ayuda.Events;

namespace Ayuda.Interfaces {
	public delegate void SelectedItemChangeEventHandler(object sender,SelectedItemChangeEventArg e);
	public delegate void ItemValueChangeEventHandler(object sender,ItemValueChangeEventArg e);

	public interface IOptionPanel {
		void save();
		void load();
		string getTitle();
		event SelectedItemChangeEventHandler SelectedItemChange;
		event ItemValueChangeEventHandler ItemValueChange;
	}
}
