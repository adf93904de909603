using System.Collections.ObjectModel;

namespace MideZa
{
    /// <summary>
    /// One node of the project tree: its text, the command a double-click runs, the program it
    /// belongs to, its child nodes and its icon.
    /// </summary>
    public class TreeData
    {
        public string Name { get; set; }
        public CommandKind Command { get; set; }
        public string ProjectName { get; set; }
        public ObservableCollection<TreeData> Children { get; set; }
        public string Icon { get; set; }
    }
}
