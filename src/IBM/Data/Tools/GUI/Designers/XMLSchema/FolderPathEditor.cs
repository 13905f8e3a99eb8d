/*
 * Shows the Windows Forms folder browser from code: the caller may set Description, calls
 * ShowFolderDialog, then reads the chosen folder from ReturnPath.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IBM.Data.Tools.GUI.Designers.XMLSchema
{
    public class FolderPathEditor : FolderNameEditor
    {
        private FolderNameEditor.FolderBrowser folderBrowser = new FolderNameEditor.FolderBrowser();
        private string description = "Choose Directory";
        private string returnPath = string.Empty;

        public FolderPathEditor()
        {
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string ReturnPath
        {
            get { return returnPath; }
        }

        public DialogResult ShowFolderDialog()
        {
            // The browser instance is reused, so the prompt is copied in on every call to pick up
            // any change to Description.
            folderBrowser.Description = description;
            folderBrowser.StartLocation = FolderNameEditor.FolderBrowserFolder.MyComputer;
            DialogResult result = folderBrowser.ShowDialog();
            if (result == DialogResult.OK)
            {
                returnPath = folderBrowser.DirectoryPath;
            }
            else
            {
                // Any result other than OK clears the path, so an earlier choice never survives a
                // cancelled dialog.
                returnPath = string.Empty;
            }
            return result;
        }
    }
}
