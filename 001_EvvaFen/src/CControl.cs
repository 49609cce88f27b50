/*
 * Recolors a WinForms form to the app theme. Every pixel exactly equal to RGB (83,141,202) in the
 * form icon, in ToolStrip item images or in ImageList images becomes RGB (62,140,99).
 * SetFormColors must run first, because it writes AppSetting.colorBackground before
 * UpdateColorControls walks the control tree and reads it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EvvaFen
{
    class CControl
    {
        
        /// <summary>
        /// The icon is swapped only when the form has one; the new Icon is built from a GDI icon
        /// handle of the recolored bitmap.
        /// </summary>
        public static void SetFormColors(Form form)
        {


            
            if(form.Icon != null)
            {
                Bitmap f = new Bitmap(ChangeColorOnImage(form.Icon.ToBitmap(), Color.FromArgb(83, 141, 202), Color.FromArgb(62, 140, 99)));
                f.SetResolution(16f, 16f);
                form.Icon = Icon.FromHandle(f.GetHicon());
            }

            
            AppSetting.colorBackground = Color.White;
            form.BackColor = AppSetting.colorBackground; 

            foreach (Control c in form.Controls)
            {
                UpdateColorControls(c);
            }

        }

        /// <summary>
        /// Works on a new Bitmap copy, so the input image is not altered. Each pixel is compared by
        /// full ARGB value, so a pixel that is off by one step in any channel or in alpha is left
        /// as it is.
        /// </summary>
        public static Image ChangeColorOnImage(Image image, Color colorOld, Color colorNew)
        {
            Bitmap b = new Bitmap(image);

            for (int y = 0; y < b.Width; y++)
            {
                for (int x = 0; x < b.Height; x++)
                {
                        if (b.GetPixel(y, x) == colorOld)
                        {
                            b.SetPixel(y, x, colorNew);
                        }
                    
                }
            }
        return b;
        }
        public static void UpdateColorControls(Control control)
        {

            // This is an exact type test, so controls whose class only derives from ToolStrip fail
            // it and keep their item images.
            if (control.GetType() == typeof(ToolStrip))
            {
                foreach (ToolStripItem t in ((ToolStrip)control).Items)
                {
                    if (t.Image != null)
                    {
                        t.Image = ChangeColorOnImage(t.Image, Color.FromArgb(83, 141, 202), Color.FromArgb(62, 140, 99));
                    }
                }
            }
           

            // Only controls still on the default system face color are switched, so controls that
            // were given their own color keep it.
            if (control.BackColor == SystemColors.Control)
            {
                control.BackColor = AppSetting.colorBackground;
            }

            foreach (Control c in control.Controls)
            {
                UpdateColorControls(c);
            }

        }
        public static void ChangeColorInImageList(ImageList il)
        {
            int i = 0;
            foreach (Object image in il.Images)
            {
                Image img = (Image)image;

                il.Images[i]=ChangeColorOnImage(il.Images[i], Color.FromArgb(83, 141, 202), Color.FromArgb(62, 140, 99));
                i++;
            }
            

        }
    }
}
