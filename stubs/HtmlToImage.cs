// Stand-in for PrineRex's HtmlToImageControl, the HTML-to-bitmap renderer, which cannot be had
// here. It does not lay out HTML: it draws the page's text, tags stripped, as a plain bitmap.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace HtmlToImageControl
{
    public class HtmlToImage : Control
    {
        public enum CompletedState { Neither, Error, Success }

        private string _html = "";
        private CompletedState _state = CompletedState.Neither;

        public CompletedState WhatIsCompletedState
        {
            get { return _state; }
        }

        public void LoadHtml(string html)
        {
            _html = html;
        }

        /// <summary>
        /// Draws the text wrapped to maxWidth, black on white, as tall as it needs up to maxHeight,
        /// and saves it as folder + name + ".bmp".
        /// </summary>
        public void ConvertHtmlToImage(string folder, string name, int maxWidth, int maxHeight)
        {
            try
            {
                string text = WebUtility.HtmlDecode(Regex.Replace(_html, "<[^>]*>", " ")).Trim();
                int height;
                using (Bitmap measure = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(measure))
                {
                    height = (int)Math.Ceiling(g.MeasureString(text, Font, maxWidth).Height);
                }
                height = Math.Max(1, Math.Min(height, maxHeight));

                using (Bitmap bitmap = new Bitmap(maxWidth, height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        g.DrawString(text, Font, Brushes.Black, new RectangleF(0, 0, maxWidth, height));
                    }
                    // Saved through a stream: libgdiplus takes a path as it is, without MONO_IOMAP.
                    using (FileStream stream = new FileStream(folder + name + ".bmp", FileMode.Create))
                    {
                        bitmap.Save(stream, ImageFormat.Bmp);
                    }
                }
                _state = CompletedState.Success;
            }
            catch
            {
                _state = CompletedState.Error;
            }
        }
    }
}
