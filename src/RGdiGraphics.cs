using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BkgndImage
{
    /// <summary>
    /// Superclass that uses Windows GDI to draw graphics and all Graphics Library
    /// objects should use to draw themselves into the offscreen back buffer.
    /// </summary>
	public class RGdiGraphics : IDisposable {
        private System.Windows.Forms.Form mWindowForm;
		private Bitmap mOffscreenBuffer;
		
		/// <summary>
		/// Background for transparent copies. Keyed pixels are left showing this black fill.
		/// </summary>
		private Color kTransparentColor = Color.Black;

		/// <summary>
		/// Creates a new RGdiGraphics instance.
		/// </summary>
        public RGdiGraphics(Form window_form)
        {
            mWindowForm = window_form;
            CreateOffscreenBuffer();
		}
		
		/// <summary>
		/// Called only when the program is shutting down. Frees memory.
		/// </summary>
		public void Dispose() 
        {
            mWindowForm = null;
			if (mOffscreenBuffer != null)
				mOffscreenBuffer.Dispose();
			mOffscreenBuffer = null;
		}
		
		/// <summary>
		/// Creates a buffer to draw new images and transparent images into. 
		/// The memory used is platform dependent; on the pocket pc this will use the system 
		/// heap and so is limited.
		/// </summary>
		public void CreateOffscreenBuffer() 
        {
            // Without a form there is no size to copy, so the old buffer is kept as it is.
            if (mWindowForm == null)
                return;

            if (mOffscreenBuffer != null)
                mOffscreenBuffer.Dispose();
                
            Size window_size = mWindowForm.Size;
			mOffscreenBuffer = new Bitmap(window_size.Width, window_size.Height);
		}

        /// <summary>
        /// Creates a buffer to draw new images and transparent images into. 
        /// The memory used is platform dependent; on the pocket pc this will use the system 
        /// heap and so is limited.
        /// </summary>
        /// <returns>An image of the buffer created.</returns>
        public object CreateNativeBuffer(int width, int height) 
        {
			return new Bitmap(width, height);
		}

        /// <summary>
        /// The top-left pixel of the source is the transparency key. An empty crop_area means the
        /// whole bitmap. In the non-transparent path the crop offset is ignored and the image is
        /// drawn from 0,0, clipped to width by height.
        /// </summary>
        public object CreateNativeBuffer(Bitmap bitmap, Rectangle crop_area, bool transparent)
        {
            Bitmap disp_image;

            // figure out the actual crop area
            Color transparent_color = bitmap.GetPixel(0, 0);
            int x = 0, y = 0;
            int width = bitmap.Size.Width;
            int height = bitmap.Size.Height;
            if (crop_area.IsEmpty == false)
            {
                x = crop_area.X;
                y = crop_area.Y;
                width = crop_area.Width;
                height = crop_area.Height;
            }

            disp_image = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(disp_image);

            if (transparent)
            {
                // on the pda, this works no matter what the source pixel format is
                graphics.Clear(kTransparentColor);
                System.Drawing.Imaging.ImageAttributes image_attributes = new
                System.Drawing.Imaging.ImageAttributes();
                // Lower and upper key are the same, so only pixels that exactly equal the corner
                // color are skipped.
                image_attributes.SetColorKey(transparent_color, transparent_color);
                Rectangle dest_rect = new Rectangle(0, 0, width, height);
                graphics.DrawImage(
                    bitmap, dest_rect,
                    x, y, width, height, // source rectangle
                    GraphicsUnit.Pixel,
                    image_attributes);
                image_attributes.Dispose();
            }
            else
            {
                graphics.DrawImage(bitmap, 0, 0);
            }


            // Must be disposed before returning, because on the Compact Framework graphics handles
            // come from a limited pool.
            graphics.Dispose();

            return disp_image;
        }

        /// <summary>
        /// Same as CreateNativeBuffer, except that the non-transparent path also honours the crop
        /// offset. Example: crop_area (10,20,50,40) copies source pixels 10..59 by 20..59 into a 50
        /// by 40 bitmap.
        /// </summary>
        public Bitmap CreateNativeBitmap(Bitmap bitmap, Rectangle crop_area, bool transparent)
        {
            Bitmap disp_image;

            // figure out the actual crop area
            Color transparent_color = bitmap.GetPixel(0, 0);
            int x = 0, y = 0;
            int width = bitmap.Size.Width;
            int height = bitmap.Size.Height;
            if (crop_area.IsEmpty == false)
            {
                x = crop_area.X;
                y = crop_area.Y;
                width = crop_area.Width;
                height = crop_area.Height;
            }

            disp_image = new Bitmap(width, height);

            Graphics graphics = Graphics.FromImage(disp_image);
            if (transparent)
            {
                // on the pda, this works no matter what the source pixel format is
                graphics.Clear(kTransparentColor);
                System.Drawing.Imaging.ImageAttributes image_attributes = new
                System.Drawing.Imaging.ImageAttributes();
                image_attributes.SetColorKey(transparent_color, transparent_color);
                Rectangle dest_rect = new Rectangle(0, 0, width, height);
                graphics.DrawImage(
                    bitmap, dest_rect,
                    x, y, width, height, // source rectangle
                    GraphicsUnit.Pixel,
                    image_attributes);
                image_attributes.Dispose();
            }
            else
            {
                Rectangle dest_rect = new Rectangle(0, 0, width, height);
                Rectangle src_rect = new Rectangle(x, y, width, height);
                graphics.DrawImage(bitmap, 
                    dest_rect, src_rect, GraphicsUnit.Pixel);
            }
            graphics.Dispose();

            return disp_image;

        }

		
		/// <summary>
		/// Frees a buffer created by this class.
		/// </summary>
		public void DisposeBuffer(object data) 
        {
            if (data != null && data is IDisposable)
                (data as IDisposable).Dispose();
        }

		#region Bitmap Displaying

		public void PaintOffscreenBuffer() 
        {
            PaintOffscreenBuffer(Rectangle.Empty);
		}

		/// <summary>
		/// An empty rectangle repaints the whole buffer. Otherwise both source and destination are
		/// clipped to clipRect, so it must be in buffer coordinates.
		/// </summary>
		public void PaintOffscreenBuffer(Rectangle clipRect) 
        {
			if (mOffscreenBuffer == null) 
                return;

            // Needs a live form. After Dispose the buffer is null, and the check above returns
            // before this line runs.
            Graphics gfxWindow = mWindowForm.CreateGraphics();
				
            int iWidth = mOffscreenBuffer.Width;
			int iHeight = mOffscreenBuffer.Height;
			
			Rectangle sourceRect = new Rectangle(0, 0, iWidth, iHeight);
			Rectangle destRect = new Rectangle(0, 0, iWidth, iHeight);

            if (!clipRect.IsEmpty) 
            { 
                sourceRect.Intersect(clipRect);
				destRect.Intersect(clipRect);
			}
				
			gfxWindow.DrawImage(mOffscreenBuffer, destRect, sourceRect, GraphicsUnit.Pixel);
			gfxWindow.Dispose();
		}
		#endregion
	}
}
