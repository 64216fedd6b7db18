/*
 * Builds the layered images for a gear tile: a single rim image and four three-element arrays,
 * each ordered standard, optimized, extreme, so one index picks the same mode across Level1,
 * Level3, Level4 and Level5. The static constructor loads them on first access when
 * BaseMainWindow.UsedUIResource is non-empty. The public LoadUILibrary can be called later to load
 * or replace them; it returns early on a null or empty name, leaving any earlier images in place.
 */
using ValraRen.Model;
namespace OblaNix.Unit.Model
{
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System;
    public static class BaseTurboGearAnimationTile
    {
        /// <summary>
        /// Level2 is the one layer shared by every mode, so it is a single image rather than an
        /// array.
        /// </summary>
        public static ImageSource Level2;
        public static ImageSource[] Level3;
        public static ImageSource[] Level1;
        public static ImageSource[] Level4;
        public static ImageSource[] Level5;


        static BaseTurboGearAnimationTile()

        {
            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }


        /// <summary>
        /// Fields are assigned one after another. If an image fails to build partway through, the
        /// earlier levels already hold new images while the later ones keep their previous values
        /// or null.
        /// </summary>
        public static void LoadUILibrary(string UsedUIResource)
        {
            if (string.IsNullOrEmpty(UsedUIResource))
            {
                return;
            }
            // The files are ordered standard, optimized, extreme. The other arrays follow the same
            // order, so a caller can index them all with one mode value from 0 to 2.
            Level1 = new ImageSource[]
            {
                new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/standard_tech.png")
                    ),
                 new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/optimized_tech.png")
                    ),
                  new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/ertreme_tech.png")
                    )
            };

            Level2 = new BitmapImage(
                    new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/rim.png")
                    );

            Level3 = new ImageSource[]
            {
                new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/standard_flare.png")
                    ),
                 new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/optimized_flare.png")
                    ),
                  new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/ertreme_flare.png")
                    )
            };

            Level4 = new ImageSource[]
            {
                new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/standard.png")
                    ),
                 new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/optimized.png")
                    ),
                  new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/ertreme.png")
                    )
            };

            // Mask images for the same three modes, in the same order.
            Level5 = new ImageSource[]
            {
                new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/standard_mask.png")
                    ),
                 new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/optimized_mask.png")
                    ),
                  new BitmapImage(
                            new Uri("pack://application:,,,/"+UsedUIResource+";Component/Images/tubor_gear_settings/extreme_mask.png")
                    )
            };
        }
    }
}
