/*
 * Builds and lays out the horizontally scrolling app tile panel. A tile control is created for
 * each feature flagged in AppList.SUPPORT_APPLICATION_LIST, and the tiles are packed four to a
 * Grid; each Grid is one page added to the host panel. A final empty Grid tagged "WhitSpace"
 * follows the pages. ScaleAppListPanelSize places every page side by side and arranges the tiles
 * inside it from the current scale factors, so it has to run after InitialAppTilesPanel has filled
 * the panel. Only one page is enabled at a time, and EnableGroupTiles moves that state to another
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ServiceProcess;
using ValraRenLibrary;

namespace OblaNix.Panel.Model
{
    //--------------------------------------------------------------------------------------------------
    public class ROGAppTilesPanel
    {
        Grid g_ROGAppTilesPanel;
        double g_ScaleRateForWidth;
        double g_ScaleRateForHeight;
        /// <summary>
        /// These are the per-tile vertical and horizontal steps, set only by ScaleAppListPanelSize
        /// (130 and 50 times the scale). Until then they are 0, and InitialTile stacks every tile
        /// at the same spot.
        /// </summary>
        double g_ShiftVerticalPositon;
        double g_ShiftHorizontalPosition;        

        /// <summary>
        /// Index of the page currently enabled. It starts at 0, matching InitialAppTilesPanel,
        /// which enables only the first page.
        /// </summary>
        int g_LastEnableGroupIndex;

        //--------------------------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------
        public ROGAppTilesPanel(Grid ROGApllTilePanel)
        {
            g_ROGAppTilesPanel = ROGApllTilePanel;
        }
        //--------------------------------------------------------------------------------------------------
        public void UpdatedScale(double ScaleRateForWidth, double ScaleRateForHeight)
        {
            // Unlike ScaleAppListPanelSize, this updates only the rates, leaving the tile step
            // offsets and the existing layout as they were.
            g_ScaleRateForWidth = ScaleRateForWidth;
            g_ScaleRateForHeight = ScaleRateForHeight;            
        }
        //--------------------------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------
        public void InitialTileGroup(ref Grid GroupTiles, int GridIndex)
        {
            Thickness _group_position;
            _group_position = new Thickness(); //左右 

            GroupTiles.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            GroupTiles.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            // The page box is 696 by 537 scaled. Its left edge steps by 530 scaled per page plus a
            // margin of 40, so at a width scale of 1 page 2 starts at 1100.
            GroupTiles.Width = 696 * g_ScaleRateForWidth;
            GroupTiles.Height = 537 * g_ScaleRateForHeight;
            _group_position.Left = 530 * g_ScaleRateForWidth * GridIndex + 
                                    40 * g_ScaleRateForWidth;
            GroupTiles.Margin = _group_position;
        }
        //--------------------------------------------------------------------------------------------------
        public void InitialTile(ref UserControl AddTile, int Index, string GridTag)
        {
            //--Tag = "WhitSpace" 其他先不設定
            if (String.IsNullOrEmpty(GridTag))
            {
                // ScaleAppListPanelSize always passes an empty tag, so those tiles get 537 by 120
                // scaled. A non-empty tag keeps the tile's own size.
                AddTile.Width = 537 * g_ScaleRateForWidth;
                AddTile.Height = 120 * g_ScaleRateForHeight;
            }
            
            AddTile.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            AddTile.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        
            //----項目間距--------            
            Thickness _title_position;
            _title_position = new Thickness(); //左右 

            // Right-aligned tiles shift left and down by their index, forming a staircase: at
            // scale 1, tile 2 gets a right margin of 100 and a top margin of 260.
            _title_position.Right = g_ShiftHorizontalPosition * Index;
            _title_position.Top = g_ShiftVerticalPositon * Index;
            AddTile.Margin = _title_position;            
        }
        //--------------------------------------------------------------------------------------------------
        public void ReInitialAppTilesPanel()
        {
            // Clearing first matters because InitialAppTilesPanel only appends pages and then
            // enables Children[0].
            g_ROGAppTilesPanel.Children.Clear();
            InitialAppTilesPanel();
        }
        //--------------------------------------------------------------------------------------------------
        public void InitialAppTilesPanel()
        {
            List<UserControl> _support_app;
            //--------------                        
            _support_app = new List<UserControl>();

            // Each bit in the support mask decides whether its tile is created. The order of these
            // checks is the order in which tiles fill the pages.
            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.SystemFanControl)) != 0)
                _support_app.Add(new OblaNix.Tile.View.SystemFanCtrl());

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.DockingFanContrl)) != 0)
                _support_app.Add(new OblaNix.Tile.View.DockingFanCtrl());

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.Splendid)) != 0)
                _support_app.Add(new OblaNix.Tile.View.Splendid());

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.AudioWizard)) != 0)
                _support_app.Add(new OblaNix.Tile.View.AudioWizard());

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.MarcoKey)) != 0)
                _support_app.Add(new OblaNix.Tile.View.ELVAVELMacroKey());

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.GameFirst)) != 0)
                _support_app.Add(new OblaNix.Tile.View.ELVAVELGaminFirst());

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.NvidiaPerformanceLimit)) != 0)
                _support_app.Add(new OblaNix.Tile.View.GPUPerfLimiter());

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.ThermalPolicy)) != 0)
                _support_app.Add(new OblaNix.Tile.View.ThermalPolicy());

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.ESSControl)) != 0)
                _support_app.Add(new OblaNix.Tile.View.EssTile());

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.LightBarControl)) != 0)
                _support_app.Add(new OblaNix.Tile.View.LightBarControl());

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.HotZone)) != 0)
                _support_app.Add(new OblaNix.Tile.View.HotZone());
            //---normal support----
            _support_app.Add(new OblaNix.Tile.View.DisableWinKey());
            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.DisableROGKey)) != 0)
                _support_app.Add(new OblaNix.Tile.View.DisableROGKey());
            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.SmartGuesture)) != 0)
                _support_app.Add(new OblaNix.Tile.View.DisableTouchPad());
            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.SonicRadar)) != 0)
                _support_app.Add(new OblaNix.Tile.View.SonicRadar());
            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.SonicStudio)) != 0)
                _support_app.Add(new OblaNix.Tile.View.SonicStudio());
            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.XSplitGamecaster)) != 0)
                _support_app.Add(new OblaNix.Tile.View.XSplitGamecaster());

            // DisableWinKey is added without a flag check, so the array holds at least one tile
            // and at least one page is made.
            UserControl[] ToArrayApp = _support_app.ToArray();
            
            // Tiles are packed four to a page: 11 tiles gives Ceiling(2.75) = 3 pages, holding 4,
            // 4 and 3 tiles.
            int NumberOfGroup = (int)Math.Ceiling((double)(ToArrayApp.Length / 4.0));
            Grid TileGrid;
            int index = 0;
            //----add group tile into panel----
            for (int i = 0; i < NumberOfGroup; i++)
            {
                TileGrid = new Grid();
                //----add tile into group----
                for (int j = 0; j < 4; j++)
                {
                    // Once the array is used up, the last page takes no more tiles; continue just
                    // runs out the remaining slots.
                    if (index >= ToArrayApp.Length)
                        continue;

                    TileGrid.Children.Add(ToArrayApp[index++]);
                }

                // Every page starts disabled. The first is re-enabled below, and EnableGroupTiles
                // switches the enabled page later.
                TileGrid.IsEnabled = false;
                g_ROGAppTilesPanel.Children.Add(TileGrid);
            }

            g_ROGAppTilesPanel.Children[0].IsEnabled = true;

            Grid WhitSpace = new Grid();

            // The tag marks this filler for separate sizing in ScaleAppListPanelSize, and it is
            // why NumberOfGrids subtracts one.
            WhitSpace.Tag = "WhitSpace";
            g_ROGAppTilesPanel.Children.Add(WhitSpace);

            g_ROGAppTilesPanel.UpdateLayout();
        }

        //--------------------------------------------------------------------------------------------------
        public void ScaleAppListPanelSize(double ScaleRateForWidth, double ScaleRateForHeight)
        {
            g_ScaleRateForHeight = ScaleRateForHeight;
            g_ScaleRateForWidth = ScaleRateForWidth;
            
            // These are the staircase steps InitialTile uses for each tile index.
            g_ShiftVerticalPositon = 130 * g_ScaleRateForHeight;
            g_ShiftHorizontalPosition = 50 * g_ScaleRateForWidth;
            //--update tile size & position--
            int iGroupTileLen = g_ROGAppTilesPanel.Children.Count;
            Grid GroupTiles;

            for (int o = 0; o < iGroupTileLen; o++)
            {
                GroupTiles = g_ROGAppTilesPanel.Children[o] as Grid;

                if (GroupTiles != null)
                {
                    string GridTag = GroupTiles.Tag as string;

                    // Pages carry no tag. Their child index o doubles as the page index for
                    // horizontal placement.
                    if (String.IsNullOrEmpty(GridTag))
                    {
                        //initial tile---            
                        InitialTileGroup(ref GroupTiles, o);

                        int iTileLen = GroupTiles.Children.Count;
                        UserControl SingleTileGrid;
                        for (int j = 0; j < iTileLen; j++)
                        {
                            //in group
                            SingleTileGrid = GroupTiles.Children[j] as UserControl;
                            if (SingleTileGrid != null)
                            {
                                //----設定 TITLE 大小和項目位置----
                                InitialTile(ref SingleTileGrid, j, GridTag);
                            }
                        }
                    }
                    else if (GridTag == "WhitSpace")
                    {
                        Thickness _group_position;
                        _group_position = new Thickness(); //左右 

                        GroupTiles.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        GroupTiles.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                        // The filler is 235 scaled wide with an unscaled height of 100. Its left
                        // edge uses a 536 step instead of the 530 used for pages, so a filler at
                        // index 3 with scale 1 starts at 1648.
                        GroupTiles.Width = 235 * g_ScaleRateForWidth;
                        GroupTiles.Height = 100;

                        _group_position.Left = 536 * g_ScaleRateForWidth * o + 
                            40 * g_ScaleRateForWidth;

                        GroupTiles.Margin = _group_position;
                    }
                }
            }
        }

        //--------------------------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------
        public int NumberOfGrids
        {
            // The trailing filler grid is excluded, so this is the number of tile pages.
            get 
            {
                //-將最後一項加入的grid 扣掉
                return g_ROGAppTilesPanel.Children.Count - 1;  
            }
        }
        //--------------------------------------------------------------------------------------------------
        public void EnableGroupTiles(int EnableGroupIndex)
        {
            // The bound counts the filler grid too, so the filler's index is accepted as well.
            if (EnableGroupIndex < g_ROGAppTilesPanel.Children.Count)
            {
                // Disabling the previous page before enabling the new one leaves one page enabled;
                // when both indices match, that page ends up enabled.
                g_ROGAppTilesPanel.Children[g_LastEnableGroupIndex].IsEnabled = false;
                g_ROGAppTilesPanel.Children[EnableGroupIndex].IsEnabled = true;

                g_LastEnableGroupIndex = EnableGroupIndex;
            }
        }
        //--------------------------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------
    }
    //--------------------------------------------------------------------------------------------------
}
