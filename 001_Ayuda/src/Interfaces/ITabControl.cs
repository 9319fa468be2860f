/*
 * Tab page operations: initialise, clear, add by name or with text, and remove or rename by index.
 */
namespace Ayuda.Interfaces {
	public interface ITabControl {
		void InitTabPage();
		void ClearTabPage();
		void AddTabPage(string tabName);
		void AddTabPage(string tabName,string text);
		void RemoveTabPage(int index);
		void RenameTabPage(string tabname,int index);
	}
}
