using System;
using System.ComponentModel;
using System.IO;
using System.Windows;

using ValraRenXMLHelper;
using ValraRen.TallaVan.View;
using WelnoDex.Common;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// Backs up the settings files of the program (the XML files of XmlHelper.DEFAULT_XML_BASE_PATH) into the user's roaming
    /// profile, and restores them. Restoring without a backup shows BacRecDialogContent; after a restore the content's
    /// OblaNixNotifyCallback gets (window, 1) so that the host reloads the settings
    /// </summary>
    public class BackupRecoveryContent_ViewModel : BaseOblaNix_ViewModel
    {
        private static double DEFAULT_SCREEN_WIDTH = 853.0;
        private static double DEFAULT_SCREEN_HEIGHT = 315.0;

        public static readonly string BACKUP_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRIVERIA", "ROG Gaming Center", "Backup");

        private BackupRecoveryContent g_Content;
        private BackgroundWorker g_Worker;
        private string g_DescribeMessage = "Back up the gaming profiles and settings of this computer, or restore the last backup.";

        public BackupRecoveryContent_ViewModel()
        {
            g_Worker = new BackgroundWorker();
            g_Worker.DoWork += Worker_DoWork;
            g_Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_Content = sender as BackupRecoveryContent;
            base.Control_Loaded(sender, e);
            g_Content.Unloaded += Content_Unloaded;
        }

        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            g_Content.Unloaded -= Content_Unloaded;
            base.Control_Unloaded(sender, e);
        }

        public bool CanCloseWindow()
        {
            return !g_Worker.IsBusy;
        }

        public override void ExecuteMouseEvent(object[] e)
        {
            ELVAVELButton button = e[0] as ELVAVELButton;
            if (button == null || g_Worker.IsBusy)
                return;

            bool isBackup = (button.Name == "Btn_Backup");
            if (!isBackup && !HaveBackup())
            {
                BacRecDialogContent dialogContent = new BacRecDialogContent();
                dialogContent.DialogType = ConfirmType.LoginROGAccountNotDevice;
                dialogContent.OblaNixNotifyEvent += (window, value) => ((Window)window).Close();
                ROGDialogWindow dialogWindow = new ROGDialogWindow();
                dialogWindow.Owner = Window.GetWindow(g_Content);
                dialogWindow.SetWindowContent(dialogContent);
                dialogWindow.Show();
                return;
            }
            g_Worker.RunWorkerAsync(isBackup);
        }

        private static bool HaveBackup()
        {
            return Directory.Exists(BACKUP_PATH) && Directory.GetFiles(BACKUP_PATH, "*.xml").Length > 0;
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool isBackup = (bool)e.Argument;
            string source = isBackup ? XmlHelper.DEFAULT_XML_BASE_PATH : BACKUP_PATH;
            string target = isBackup ? BACKUP_PATH : XmlHelper.DEFAULT_XML_BASE_PATH;

            Directory.CreateDirectory(target);
            if (isBackup)
            {
                foreach (string file in Directory.GetFiles(target, "*.xml"))
                    File.Delete(file);
            }
            if (Directory.Exists(source))
            {
                foreach (string file in Directory.GetFiles(source, "*.xml"))
                    File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            e.Result = isBackup;
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                DescribeMessage = e.Error.Message;
                return;
            }

            if ((bool)e.Result)
            {
                DescribeMessage = string.Format("Backup done: {0}", DateTime.Now);
            }
            else
            {
                DescribeMessage = "The settings of the backup are restored.";
                if (g_Content != null && g_Content.OblaNixNotifyCallback != null)
                    g_Content.OblaNixNotifyCallback(Window.GetWindow(g_Content), 1);
            }
        }

        public override void ROGComponent_ChangeSize()
        {
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;
        }

        public string DescribeMessage
        {
            get { return g_DescribeMessage; }
            set
            {
                g_DescribeMessage = value;
                NotifyPropertyChanged("DescribeMessage");
            }
        }
    }
}
