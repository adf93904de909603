namespace ViewModels
{
    /// <summary>
    /// The dialogs the main window offers to the view models.
    /// </summary>
    public interface IDialogProvider
    {
        bool UserSelectsFileToOpen(ref string filePath, string strFilter);
        bool UserSelectsFileToOpen(ref string filePath);
        bool UserSelectsFileToSave(ref string filePath, string strFileName, string strFilter);
        void ErrorMessage(string msg);
        bool UserSelectsNewFilePath(string oldFilePath, out string newFilePath);
        bool QueryCloseModifiedDocument(AbstractViewModel document);
        bool QueryCloseApplicationWhenDocumentsModified();
    }
}
