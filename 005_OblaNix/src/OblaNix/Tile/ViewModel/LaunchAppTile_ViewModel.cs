/*
 * Backs a tile where the user picks an executable to launch for a profile, shows its icon in a
 * scrollable strip beside default pictures, and scales the layout to the tile's size.
 * Control_Loaded must run first: it creates the ScrollBarControl, wires the four buttons to
 * ActionEvnt_ButtonClickEvent and SizeChanged to ComputerControlRate, and fills the default
 * images. Picking or loading a file goes through CheckedFilePath, which replaces the strip item at
 * ProfileIndex - 1 with the file's icon, records whether the file needs administrator rights, and
 * swaps the open and delete buttons. Each user change is then reported through
 * g_UserChangeDataHandler when one is set.
 */
using System;

namespace OblaNix.Tile.ViewModel
{
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Microsoft.Win32;
    using System.Windows.Media.Imaging;
    using System.Diagnostics;
    using System.Windows.Ink;
    using OblaNix.CommonHelper;
    using OblaNix.Tile.Model;

    public class LaunchAppTile_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// Ratios of the actual size to the 340×270 design size; every scaled dimension is a design
        /// value times one of them.
        /// </summary>
        protected double g_ScaleRateForWidth = 0.0;
        protected double g_ScaleRateForHeight = 0.0;
        /// <summary>
        /// Design size that the pixel constants in ComputerControlRate refer to; a tile exactly 340
        /// wide and 270 high gets rates of 1.
        /// </summary>
        static readonly double DEFAULT_CONTROL_HEIGHT = 270;
        static readonly double DEFAULT_CONTROL_WIDTH = 340;

        /// <summary>
        /// The start state matches what ShiftCompletedEvent sets for index 0: left arrow hidden,
        /// right arrow shown.
        /// </summary>
        private Visibility g_ToLeftIsVisibe = Visibility.Hidden;
        private Visibility g_ToRightIsVisibe = Visibility.Visible;
        private OblaNix.Tile.View.LaunchAppTile g_LaunchAppTile = null;
        private OblaNix.Tile.Model.ScrollBarControl g_ScrollBarControl = null;
        private string g_FileName = null;
        /// <summary>
        /// Folder of the running executable, set in Control_Loaded; icon PNGs are saved under its
        /// Data subfolder.
        /// </summary>
        private string DataDirectory = null;
        private double g_IconWidth = 0.0;
        private double g_IconHeight = 0.0;

        /// <summary>
        /// Used both as the PNG file number and, minus one, as the strip index that CheckedFilePath
        /// and the delete button replace.
        /// </summary>
        private int g_ProfileIndex = 0;
        private bool g_RequiredAdmin = false;
        /// <summary>
        /// False while a ToLeft or ToRight shift runs; ShiftCompletedEvent turns it back on.
        /// </summary>
        private bool g_ShiftIsEnable = true;        

        private double g_AppPathWidth = 0.0;
        private double g_AppPathHeight = 0.0;

        private Visibility g_DeleteButtonVisibility = Visibility.Hidden;
        private Visibility g_OpenFileButtonVisibility = Visibility.Visible;
        private BitmapImage g_Default1Image;
        private BitmapImage g_Default2Image;
        private BitmapImage g_Default3Image;
        private BitmapImage g_Default4Image;
        private double g_ShiftImageWidth = 0.0;
        private double g_ShiftImageHeight = 0.0;
        private double g_ActionImageWidth = 0.0;
        private double g_ActionImageHeight = 0.0;
        private Thickness g_ShiftImageMargin;
        /// <summary>
        /// Holds 20 until the first ComputerControlRate, which sets it to 24 times the width rate.
        /// </summary>
        private double g_TitleFontSize = 20;
        private string g_SelectedFilePath = string.Empty;
        
        public LaunchAppTile_ViewModel()
        {
            g_DeleteButtonVisibility = Visibility.Hidden;
            g_OpenFileButtonVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Meant as the control's Loaded handler; a sender that is not a LaunchAppTile leaves the
        /// view model unwired.
        /// </summary>
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            this.g_LaunchAppTile = sender as OblaNix.Tile.View.LaunchAppTile;
            if (g_LaunchAppTile != null)
            {
                // ShiftCompletedEvent receives the selected index and item count after each shift
                // and updates the arrows.
                g_ScrollBarControl = new OblaNix.Tile.Model.ScrollBarControl(g_LaunchAppTile.DisplayAppImageScrollBar, g_LaunchAppTile.DisplayImagePanel, ShiftCompletedEvent);
                g_LaunchAppTile.SizeChanged += new System.Windows.SizeChangedEventHandler(userControl_SizeChanged);
                g_LaunchAppTile.DeleteBrowser.ButtonClickEvent += new OblaNix.Unit.ViewModel.DetailButtonClickHandler(ActionEvnt_ButtonClickEvent);
                g_LaunchAppTile.OpenFileBrowser.ButtonClickEvent += new OblaNix.Unit.ViewModel.DetailButtonClickHandler(ActionEvnt_ButtonClickEvent);
                g_LaunchAppTile.ToLeft.ButtonClickEvent += new OblaNix.Unit.ViewModel.DetailButtonClickHandler(ActionEvnt_ButtonClickEvent);
                g_LaunchAppTile.ToRight.ButtonClickEvent += new OblaNix.Unit.ViewModel.DetailButtonClickHandler(ActionEvnt_ButtonClickEvent);

                // Needs BaseLaunchAppTileModel to have loaded its four images, which in turn needs
                // BaseMainWindow.UsedUIResource to be set.
                Default1Image = BaseLaunchAppTileModel.DefaultGamingModeImage[0];
                Default2Image = BaseLaunchAppTileModel.DefaultGamingModeImage[1];
                Default3Image = BaseLaunchAppTileModel.DefaultGamingModeImage[2];
                Default4Image = BaseLaunchAppTileModel.DefaultGamingModeImage[3];

                // Modules[0] is the process's main module, so this is the executable's folder, not
                // the working directory.
                DataDirectory = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().Modules[0].FileName);
                // The actual size may still be zero before layout; ComputerControlRate then
                // returns early and SizeChanged supplies the size later.
                ComputerControlRate(g_LaunchAppTile.ActualWidth, g_LaunchAppTile.ActualHeight);
            }
        }
        private void ActionEvnt_ButtonClickEvent(object Tag)
        {
            // A null Tag becomes an empty key that matches no branch, so the click is ignored.
            string TagKey = string.Empty;
            if (Tag != null)
            {
                TagKey = Tag.ToString();
            }
            if (TagKey == "ToLeft")
            {
                this.ShiftIsEnable = false;
                g_ScrollBarControl.ToLeft();
                if (g_UserChangeDataHandler != null)
                {
                    // The handler is raised on each arrow click, before the shift has finished.
                    g_UserChangeDataHandler();
                }

            }
            else if (TagKey == "ToRight")
            {
                this.ShiftIsEnable = false;
                g_ScrollBarControl.ToRight();
                if (g_UserChangeDataHandler != null)
                {
                    g_UserChangeDataHandler();
                }

            }
            else if (TagKey == "OpenFileBrowser")
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.Title = "Select Launch Application";
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                // The pattern after the bar, *.exe, is what filters the list.
                openFileDialog.Filter = "exe files (*.*)|*.exe";
                bool? bSelected = openFileDialog.ShowDialog();
                // ShowDialog returns null or false on cancel; only an explicit true goes on.
                if (bSelected == true)
                {
                    // SaveImage true writes the icon PNG, and g_RequiredAdmin is updated through
                    // the out parameter; the returned name keeps its extension and replaces the
                    // shortened one CheckedFilePath set, so picking game.exe shows game.exe.
                    this.SelectedFileName = CheckedFilePath(openFileDialog.FileName, true, out g_RequiredAdmin);
                    if (g_UserChangeDataHandler != null)
                    {
                        g_UserChangeDataHandler();
                    }

                }
            }
            else if (TagKey == "DeleteSelectFile")
            {
                // Name and path are cleared, so SelectedFileName and SelectedFilePath both read
                // empty afterwards.
                this.SelectedFileName = string.Empty;
                g_SelectedFilePath = string.Empty;
                // Same index CheckedFilePath uses, so with ProfileIndex 2 the item at strip index
                // 1 is removed.
                g_ScrollBarControl.DeleteItem(g_ProfileIndex - 1);
                OpenFileButtonVisibility = Visibility.Visible;
                DeleteButtonVisibility = Visibility.Hidden;
                if (g_UserChangeDataHandler != null)
                {
                    g_UserChangeDataHandler();
                }
            }
          
        }

        private void ShiftCompletedEvent(int SelectIndex, int MaximumItem)
        {
            // Checked before index 0, so with a single item (index 0, count 1) the left arrow
            // shows and the right one hides.
            if (SelectIndex == (MaximumItem - 1))
            {
                this.ToLeftIsVisibe = Visibility.Visible;
                this.ToRightIsVisibe = Visibility.Hidden;
            }
            else if (SelectIndex == 0)
            {
                this.ToRightIsVisibe = Visibility.Visible;
                this.ToLeftIsVisibe = Visibility.Hidden;
            }
            else
            {
                // A middle item leaves both directions open.
                this.ToLeftIsVisibe = Visibility.Visible;
                this.ToRightIsVisibe = Visibility.Visible;
            }
            this.ShiftIsEnable = true;
        }

        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {            
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // NaN or zero sizes occur before layout; returning keeps the previous scale values.
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) || NewWidth == 0.0 || NewHeight == 0.0)
            {
                return;
            }

            // The two rates are independent: a 680×270 tile gives a width rate of 2, a height rate
            // of 1 and icons of 256×128.
            g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;

            // IconWidth and IconHeight feed the bindings on each strip image made in
            // CheckedFilePath, so existing icons resize too.
            IconWidth = 128 * g_ScaleRateForWidth;
            IconHeight = 128 * g_ScaleRateForHeight;
            // Reads the field the IconWidth setter has just updated.
            g_ScrollBarControl.AdjustImageSize(g_IconWidth);

            TitleFontSize = 24 * g_ScaleRateForWidth;
            // Thickness is a struct, so only Left and Right change on the stored copy and Top and
            // Bottom keep their values; assigning it back through the property raises the change
            // notice that the field write alone does not.
            g_ShiftImageMargin.Right = g_ShiftImageMargin.Left = 10 * g_ScaleRateForWidth;
            this.ShiftImageMargin = g_ShiftImageMargin;

            ShiftImageWidth = 23 * g_ScaleRateForWidth;
            ShiftImageHeight = 23 * g_ScaleRateForHeight;
            ActionImageWidth = 44 * g_ScaleRateForWidth;
            ActionImageHeight = 44 * g_ScaleRateForHeight;
            // With rates of 2, the path box becomes 578×70 and the action buttons 88×88.
            AppPathWidth = 289 * g_ScaleRateForWidth;
            AppPathHeight = 35 * g_ScaleRateForHeight;
        }


        private string CheckedFilePath(string FilePath, bool SaveImage, out bool RequiredAdmin)
        {
            // Stays empty unless the file exists; the button visibility at the end depends only on
            // it.
            string fileName = string.Empty;
            RequiredAdmin = false;
            // The old item for this profile is removed first, so an empty or missing path leaves
            // the strip without it.
            g_ScrollBarControl.DeleteItem(g_ProfileIndex - 1);
            if (string.IsNullOrEmpty(FilePath) == false)
            {                
                FileInfo fileInfo = new FileInfo(FilePath);
                if (fileInfo.Exists)
                {
                    // g_SelectedFilePath changes only when the file exists; otherwise it keeps
                    // whatever the caller stored.
                    g_SelectedFilePath = fileInfo.FullName;
                    fileName = fileInfo.Name;
                    // Drops the last extension, so my.game.exe becomes my.game; callers then
                    // overwrite this with the return value.
                    this.SelectedFileName = fileName.Substring(0, fileName.LastIndexOf('.'));
                    Image image = new Image();
                    // Bindings with Source = this make the image follow later IconWidth and
                    // IconHeight changes from ComputerControlRate.
                    Binding sizeBinding = new Binding("IconWidth") { Source = this };
                    Binding heightBinding = new Binding("IconHeight") { Source = this };
                    image.Source = ValraRenLibrary.ELVAVELFreeUpMemory.GamingCenterHelper.RetrieveLargeIconFromExecuteFile(fileInfo.FullName);
                    // The Tag carries the full path with the image.
                    image.Tag = fileInfo.FullName;
                    image.SetBinding(Image.WidthProperty, sizeBinding);
                    image.SetBinding(Image.HeightProperty, heightBinding);
                    if (SaveImage)
                    {
                        // The file name is the profile number, so ProfileIndex 3 writes <exe
                        // folder>\Data\3.png; loads through SelectedFilePath pass false and do not
                        // rewrite it.
                        ValraRenLibrary.ELVAVELFreeUpMemory.GamingCenterHelper.SavePNGImageFromImageSource(string.Format("{0}\\Data\\{1}.png", this.DataDirectory, this.g_ProfileIndex), image.Source);
                    }
                    g_ScrollBarControl.AddItem(image);
                    // Uses FilePath as passed, not the resolved full name.
                    RequiredAdmin = ValraRenLibrary.ELVAVELFreeUpMemory.GamingCenterHelper.RequiredAdministrator(FilePath);
                }
            }
            if (string.IsNullOrEmpty(fileName) == true)
            {                
                OpenFileButtonVisibility = Visibility.Visible;
                DeleteButtonVisibility = Visibility.Hidden;
            }
            else
            {
                OpenFileButtonVisibility = Visibility.Hidden;
                DeleteButtonVisibility = Visibility.Visible;
            }
            return fileName;
        }

        public int ProfileIndex
        {
            get
            {
                return g_ProfileIndex;
            }
            set
            {
                g_ProfileIndex = value;
            }
        }

        /// <summary>
        /// Setting runs CheckedFilePath without saving the PNG, so it needs Control_Loaded to have
        /// created the strip control.
        /// </summary>
        public string SelectedFilePath
        {
            get
            {
                return g_SelectedFilePath;
            }
            set
            {
                g_SelectedFilePath = value;
                this.SelectedFileName = CheckedFilePath(g_SelectedFilePath, false, out g_RequiredAdmin);                
            }
        }

        /// <summary>
        /// Read-only; changed only through the out argument of CheckedFilePath calls.
        /// </summary>
        public bool RequiredAdmin
        {
            get
            {
                return g_RequiredAdmin;
            }
        }

        /// <summary>
        /// Each settable layout property stores the value and raises NotifyPropertyChanged with its
        /// own name for WPF bindings.
        /// </summary>
        public double AppPathWidth
        {
            get
            {
                return g_AppPathWidth;
            }
            set
            {
                g_AppPathWidth = value;
                this.NotifyPropertyChanged("AppPathWidth");
            }
        }
        public double AppPathHeight
        {
            get
            {
                return g_AppPathHeight;
            }
            set
            {
                g_AppPathHeight = value;
                this.NotifyPropertyChanged("AppPathHeight");
            }
        }

        public Visibility DeleteButtonVisibility
        {
            get
            {
                return g_DeleteButtonVisibility;
            }
            set
            {
                g_DeleteButtonVisibility = value;
                this.NotifyPropertyChanged("DeleteButtonVisibility");
            }
        }
        public Visibility OpenFileButtonVisibility
        {
            get
            {
                return g_OpenFileButtonVisibility;
            }
            set
            {
                g_OpenFileButtonVisibility = value;
                this.NotifyPropertyChanged("OpenFileButtonVisibility");
            }
        }

        /// <summary>
        /// Set once in Control_Loaded from the shared default picture array, indexes 0 to 3 in
        /// order.
        /// </summary>
        public BitmapImage Default1Image
        {
            get
            {
                return g_Default1Image;
            }
            set
            {
                g_Default1Image = value;
                this.NotifyPropertyChanged("Default1Image");
            }
        }
        public BitmapImage Default2Image
        {
            get
            {
                return g_Default2Image;
            }
            set
            {
                g_Default2Image = value;
                this.NotifyPropertyChanged("Default2Image");
            }
        }
        public BitmapImage Default3Image
        {
            get
            {
                return g_Default3Image;
            }
            set
            {
                g_Default3Image = value;
                this.NotifyPropertyChanged("Default3Image");
            }
        }
        public BitmapImage Default4Image
        {
            get
            {
                return g_Default4Image;
            }
            set
            {
                g_Default4Image = value;
                this.NotifyPropertyChanged("Default4Image");
            }
        }

        public double ShiftImageWidth
        {
            get
            {
                return g_ShiftImageWidth;
            }

            set
            {
                g_ShiftImageWidth = value;
                NotifyPropertyChanged("ShiftImageWidth");
            }
        }

        public double ShiftImageHeight
        {
            get
            {
                return g_ShiftImageHeight;
            }

            set
            {
                g_ShiftImageHeight = value;
                NotifyPropertyChanged("ShiftImageHeight");
            }
        }

        public double ActionImageWidth
        {
            get
            {
                return g_ActionImageWidth;
            }

            set
            {
                g_ActionImageWidth = value;
                NotifyPropertyChanged("ActionImageWidth");
            }
        }

        public double ActionImageHeight
        {
            get
            {
                return g_ActionImageHeight;
            }

            set
            {
                g_ActionImageHeight = value;
                NotifyPropertyChanged("ActionImageHeight");
            }
        }

        public Thickness ShiftImageMargin
        {
            get
            {
                return g_ShiftImageMargin;
            }

            set
            {
                g_ShiftImageMargin = value;
                NotifyPropertyChanged("ShiftImageMargin");
            }
        }

        public string SelectedFileName
        {
            get
            {
                return g_FileName;
            }
            set
            {
                g_FileName = value;
                this.NotifyPropertyChanged("SelectedFileName");
            }
        }

        /// <summary>
        /// Forwards to the strip control, which exists only after Control_Loaded.
        /// </summary>
        public int SelectIconIndex
        {
            get
            {
               return  g_ScrollBarControl.SelectIconIndex;
            }
            set
            {
                g_ScrollBarControl.SelectIconIndex = value;
            }
        }

        public Visibility ToLeftIsVisibe
        {
            get
            {
                return g_ToLeftIsVisibe;
            }

            set
            {
                g_ToLeftIsVisibe = value;
                NotifyPropertyChanged("ToLeftIsVisibe");
            }
        }

        public Visibility ToRightIsVisibe
        {
            get
            {
                return g_ToRightIsVisibe;
            }

            set
            {
                g_ToRightIsVisibe = value;
                NotifyPropertyChanged("ToRightIsVisibe");
            }
        }

        public bool ShiftIsEnable
        {
            get
            {
                return g_ShiftIsEnable;
            }

            set
            {
                g_ShiftIsEnable = value;
                NotifyPropertyChanged("ShiftIsEnable");
            }
        }

        public double IconWidth
        {
            get
            {
                return g_IconWidth;
            }

            set
            {
                g_IconWidth = value;
                NotifyPropertyChanged("IconWidth");
            }
        }

        public double IconHeight
        {
            get
            {
                return g_IconHeight;
            }

            set
            {
                g_IconHeight = value;
                NotifyPropertyChanged("IconHeight");
            }
        }

        public double TitleFontSize
        {
            get
            {
                return g_TitleFontSize;
            }

            set
            {
                g_TitleFontSize = value;
                NotifyPropertyChanged("TitleFontSize");
            }
        }

    }
}
