/*
 * Holds one display item's title, image, tag and opacity, all set in the constructor and
 * reassignable later; opacity is kept as a string.
 */
using System.Windows;

namespace LormeDex
{
    public class myFile
    {
        public myFile(string title, System.Windows.Media.ImageSource image, string tag, string opacity)
        {

            Title = title;
            Image = image;
            Tag = tag;
            Opacity = opacity;

         
        }
        public string Title { get; set; }
        public System.Windows.Media.ImageSource Image { get; set; }
       

        public string Tag { get; set; }
        public string Opacity { get; set; }
    }
}
