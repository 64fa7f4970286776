/*
 * Supplies the application-wide theme resource dictionary and the icon image. Each is built lazily
 * on first access and then shared. Theme and DefaultContext return the same dictionary instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Reflection;

using Lanbezo.Core;


namespace App
{
    internal sealed class ThemeResources
    {
        /// <summary>
        /// Lazy's default mode builds each value at most once, even when several threads ask for it
        /// first.
        /// </summary>
        private static Lazy<ResourceDictionary> lsDictionary=new Lazy<ResourceDictionary>(CreateDictionary);
        private static Lazy<ImageSource> lsImage = new Lazy<ImageSource>(CreateImage);

        public static ResourceDictionary Theme
        {
            get { return lsDictionary.Value; }

        }

        /// <summary>The theme dictionary, under the name the import panel uses.</summary>
        public static ResourceDictionary DefaultContext
        {
            get { return lsDictionary.Value; }
        }

        public static ImageSource Icon
        {
            get { return lsImage.Value; }
        }

        private static ResourceDictionary CreateDictionary()
        {
            var dictionary= new ResourceDictionary();
            ResourceDictionary d = new ResourceDictionary();

            // Builds a chain of three dictionaries. The returned dictionary merges d, and d merges
            // a second dictionary loaded from the same PortResources.xaml.
            d.Source = new Uri("/App;component/Routes/PortResources.xaml", UriKind.RelativeOrAbsolute);
            ResourceDictionary dPixel = d;


            var dPixelSymbol = new ResourceDictionary { Source = new Uri("/App;component/Routes/PortResources.xaml", UriKind.RelativeOrAbsolute) };

            // Clearing first leaves only this merged dictionary. The icon is an image, not a
            // dictionary: it is loaded as the window icon (CreateImage), never merged here.
            dPixel.MergedDictionaries.Clear();
            dPixel.MergedDictionaries.Add(dPixelSymbol);
            dictionary.MergedDictionaries.Add(dPixel);

            return dictionary;
        }


        private static ImageSource CreateImage()
        {
            // The path includes the executing assembly's name and AppState.Version. For an
            // assembly named App it reads /App;v followed by the version, then
            // ;component/Routes/Switch_Blue16.png.
            return new Uri(String.Format(CultureInfo.InvariantCulture, "/{0};v{1};component/Routes/Switch_Blue16.png", Assembly.GetExecutingAssembly().GetName().Name, AppState.Version),
                               UriKind.RelativeOrAbsolute).ToImage();
        }

    }
}
