/*
 * Shows a privacy policy RTF file, chosen by the current UI culture, read-only in a popup. The
 * constructor starts a BackgroundWorker whose DoWork builds the file path and returns it as
 * e.Result. RunWorkerCompleted then loads that file into the PrivacyPublicyContent rich text box
 * and routes hyperlink clicks to Process.Start. Size, popup window and message type go through the
 * view model found in the DataContext, and CanCloseWindow always returns false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Navigation;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Diagnostics;
using System.IO;
using System.Windows.Threading;

using WelnoDex.Common;
using ValraRen.TallaVan.ViewModel;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// PrivacyPolicyContent.xaml 的互動邏輯
    /// </summary>
    public partial class PrivacyPolicyContent : UserControl , IROGPopupWindowContent
    {
        #region parameter
        public OblaNixEventHandler OblaNixNotifyCallback;
        private PrivacyPublicyContent_ViewModel ViewModel;
        #endregion

        #region Public method
        public ELVAVELPopupWindow ParentWindow { get; set; }
        #endregion

        public PrivacyPolicyContent()
        {
            this.Resources.MergedDictionaries.Add(ELVAVELBase.LoadResource());
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            ViewModel = this.DataContext as PrivacyPublicyContent_ViewModel;
            // The completion handler runs back on the thread that started the worker, here the UI
            // thread, which lets it touch the rich text box.
            BackgroundWorker background = new BackgroundWorker()
                   { 
                       WorkerReportsProgress = false,
                       WorkerSupportsCancellation = true
                   };
            background.DoWork += new DoWorkEventHandler(background_DoWork);  
            background.RunWorkerCompleted += new RunWorkerCompletedEventHandler(background_RunWorkerCompleted);
            background.RunWorkerAsync();
        }

        void background_DoWork(object sender, DoWorkEventArgs e)
        {
            // Modules[0] is the main module, so the folder is the executable's own directory with
            // PrivacyPolicy appended.
            string PPpath = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().Modules[0].FileName);
            PPpath = PPpath + "\\PrivacyPolicy\\";

            string Type = "en-US";
            // Matching uses the exact culture name: de-DE picks PP_DE.rtf, but de-AT or en-GB fall
            // through to PP_US.rtf.
            Type = CultureInfo.CurrentUICulture.Name;

            if (Type == "nl-NL") //Netherlands
            {
                PPpath = PPpath + "PP_NL.rtf";
            }
            else if (Type == "de-DE")  //Germany
            {
                PPpath = PPpath + "PP_DE.rtf";
            }
            else if (Type == "ru-RU")  //Russian
            {
                PPpath = PPpath + "PP_RU.rtf";
            }
            else if (Type == "ja-JP") //Japan
            {
                PPpath = PPpath + "PP_JP.rtf";
            }
            else if (Type == "zh-TW")  //Taiwan
            {
                PPpath = PPpath + "PP_TW.rtf";
            }
            else if (Type == "zh-CN")  //China
            {
                PPpath = PPpath + "PP_CN.rtf";
            }
            else if (Type == "fr-FR") //France
            {
                PPpath = PPpath + "PP_FR.rtf";
            }
            else if (Type == "pt-PT") //Portugal
            {
                PPpath = PPpath + "PP_PT.rtf";
            }
            else if (Type == "es-ES") //Spanish
            {
                PPpath = PPpath + "PP_ES.rtf";
            }
            else
            {
                PPpath = PPpath + "PP_US.rtf"; //US
            }

            // A missing file gives an empty result, not an error, so the completion handler still
            // runs its normal path.
            if (System.IO.File.Exists(PPpath))
            {
                e.Result = PPpath;
            }
            else
            {
                e.Result = string.Empty;
            }
        }

       /// <summary>
       /// Passes the clicked URI text to Process.Start; any exception is caught, so a failed launch
       /// leaves the view unchanged.
       /// </summary>
       void HandleRequestNavigate(object sender, RequestNavigateEventArgs args)
       {
           try
           {
               if (args.Uri != null)
               {
                   Process.Start(args.Uri.ToString());
               }
           }
           catch(Exception ex)
           {
           	
           }
       }

        void background_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On a worker exception or cancellation the box stays empty; reading e.Result in those
            // cases would throw.
            if ((e.Error != null) || (e.Cancelled == true))
            {
                return;
            }
            try
            {
                string FilePath = e.Result as string;

                // IsDocumentEnabled makes hyperlinks in the loaded RTF clickable, which the
                // RequestNavigate handler below needs; IsReadOnly stops editing.
                PrivacyPublicyContent.IsDocumentEnabled = true;

                PrivacyPublicyContent.IsReadOnly = true;

                // When DoWork found no file the path is empty, so the FileStream constructor
                // throws and the catch returns before the link handler is added.
                using (FileStream fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                {
                    PrivacyPublicyContent.Selection.Load(fileStream, DataFormats.Rtf);
                }
                // RequestNavigate is a routed event, so one handler on the box receives clicks
                // bubbling up from every hyperlink in the document.
                PrivacyPublicyContent.AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(HandleRequestNavigate));
            }
            catch (System.Exception ex)
            {
                return;
            }
        }
       
       #region IROGPopupContentWindow 成員

        public ELVAVELPopupWindow PopupWindow
        {
            // Forwards to the view model; reads give null and writes are dropped when no view
            // model was found.
            get 
            {
                if (ViewModel != null)
                {
                    return ViewModel.PopupWindow;
                }
                return null;
            }
            set
            {
                if (ViewModel != null)
                {
                    ViewModel.PopupWindow = value;
                }
            }
        }

        public void CloseWindowEvent()
        {
            if (PopupWindow != null)
            {
                PopupWindow.Close();
            }
        }


        public void ContentWindowScale(double ScaleWidth, double ScaleHeight)
        {
        }

        public double getContentWidth()
        {
            if (ViewModel != null)
            {
                return ViewModel.UserControlWidth;
            }
            return 0;
        }

        public double getContentHeight()
        {
            if (ViewModel != null)
            {
                return ViewModel.UserControlHeight;
            }
            return 0;
        }

        /// <summary>
        /// The message type is only stored on the view model; with none it is ignored.
        /// </summary>
        public void SetMessageType(int MesgType)
        {
            if (ViewModel != null)
            {
                ViewModel.MessageType = MesgType;
            }
        }

        public bool CanCloseWindow()
        {
            // Always false; CloseWindowEvent still closes the view model's popup window directly.
            return false;
        }
        #endregion

    }
}
