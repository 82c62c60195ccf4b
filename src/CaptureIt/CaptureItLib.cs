/*
 * Asks the native CaptureItLib.dll for a GDI bitmap built from a source name and size, then turns
 * that bitmap into a managed Image that can be scaled and saved in a chosen format.
 * CreateImageFromURL is the only path to the native render call. The SaveThumbnailFromURL and
 * SaveImageFromURL overloads build on it and end in SaveImage, which picks a GDI+ encoder by MIME
 * type. Overloads that take an int quality wrap it in a one-entry EncoderParameters, and the
 * others pass null. A second namespace adds DirBrowser, a folder picker that stores the chosen
 * path.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;

namespace CaptureIt
{
    public class CaptureItLib
    {
        /// <summary>
        /// Frees the GDI bitmap handle returned by the native call once Image.FromHbitmap has
        /// copied it into a managed bitmap.
        /// </summary>
        [DllImport("gdi32", EntryPoint = "DeleteObject", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DeleteObject(IntPtr hObject);

        [DllImport("CaptureItLib.dll", EntryPoint = "GetErrorCode", ExactSpelling = true, CharSet = CharSet.Ansi)]
        private static extern uint dll_GetErrorCode();

        [DllImport("CaptureItLib.dll", EntryPoint = "IsDownloading", ExactSpelling = true, CharSet = CharSet.Ansi)]
        private static extern Int32 dll_IsDownloading();

        [DllImport("CaptureItLib.dll", EntryPoint = "StopDownloading", ExactSpelling = true, CharSet = CharSet.Ansi)]
        private static extern Int32 dll_StopDownloading();

        /// <summary>
        /// The source name is marshaled as an ANSI C string, the Size struct is passed by value,
        /// and the bool flag is passed as 1 or 0.
        /// </summary>
        [DllImport("CaptureItLib.dll", EntryPoint = "CreateImageFromURL", ExactSpelling = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr dll_CreateImageFromURL(IntPtr hOwnerWindow, 
            [MarshalAs(UnmanagedType.LPStr)] string SrcFilename, Size SrcSize, Int32 AutoAdjustSizes);

        public static uint GetErrorCode()
        {
            return dll_GetErrorCode();
        }

        public static bool IsDownloading()
        {
            // The native call returns an int flag, so any nonzero value maps to true and only zero
            // maps to false.
            return ((dll_IsDownloading() == 0) ? false : true);
        }

        public static bool StopDownloading()
        {
            return ((dll_StopDownloading() == 0) ? false : true);
        }

        // CreateImageFromURL ---------------------------------------------------
        public static Image CreateImageFromURL(Form Owner, string SrcFilename, Size SrcSize, bool AutoAdjustSize)
        {
            Image NewImage;

            // Owner must be non-null, because its window handle is read before the native call is
            // made.
            IntPtr bitmap = dll_CreateImageFromURL(Owner.Handle,  SrcFilename, SrcSize, (AutoAdjustSize ? 1 : 0));
            // A zero handle means the native call produced no bitmap, and callers receive null.
            if (bitmap == IntPtr.Zero)
                return null;

            // FromHbitmap copies the pixels, so the GDI handle must stay alive until this line and
            // can be deleted right after it.
            NewImage = Image.FromHbitmap(bitmap);
            DeleteObject(bitmap);
            return NewImage;
        }

        // SaveThumbnailFromURL -------------------------------------------------
        public static bool SaveThumbnailFromURL(Form Owner,
            string SrcFilename, string DestFilename, Size SrcSize, Size DestSize, 
            bool AutoAdjustSize, ImageFormat format)
        {
            // Null encoder parameters let the encoder use its defaults.
            return SaveThumbnailFromURL(Owner, SrcFilename, DestFilename, SrcSize, DestSize,
                                        AutoAdjustSize, format, null);
        }
        public static bool SaveThumbnailFromURL(Form Owner, 
            string SrcFilename, string DestFilename, Size SrcSize, Size DestSize, 
            bool AutoAdjustSize, ImageFormat format, int quality)
        {
            // The default constructor makes room for exactly one parameter, and slot 0 holds the
            // quality, for example 75 for a JPEG.
            EncoderParameters encoderParams = new EncoderParameters();
            encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

            return SaveThumbnailFromURL(Owner, SrcFilename, DestFilename, SrcSize, DestSize, 
                                        AutoAdjustSize, format, encoderParams); 
        }
        private static bool SaveThumbnailFromURL(Form Owner,
            string SrcFilename, string DestFilename, Size SrcSize, Size DestSize,
            bool AutoAdjustSize, ImageFormat format, EncoderParameters encoderParams)
        {
            // Sizes with a zero or negative side are rejected before any native call is made,
            // because they cannot be used to build the scaled bitmap.
            if (DestSize.Width <= 0 || DestSize.Height <= 0)
                return false;

            Image SrcImage = CreateImageFromURL(Owner, SrcFilename, SrcSize, AutoAdjustSize);
            if (SrcImage == null)
                return false;

            // The source is resized to exactly DestSize without keeping its aspect ratio, so a
            // 1024x768 capture saved at 160x160 comes out stretched. The source is disposed right
            // after the copy so that only one bitmap is held while encoding.
            Image NewImage = new Bitmap(SrcImage, DestSize);
            SrcImage.Dispose();
            SrcImage = null;

            bool bRc;
            try
            {
                // SaveImage returns false for an unsupported format or a missing encoder.
                // Exceptions thrown by Image.Save propagate after the finally block has disposed
                // the scaled image.
                bRc = CaptureItLib.SaveImage(NewImage, DestFilename, format, encoderParams);
            }
            finally
            {
                // Released even when the save throws.
                NewImage.Dispose();
                NewImage = null;
            }

            return bRc;
        }

        // SaveImageFromURL -----------------------------------------------------
        public static bool SaveImageFromURL(Form Owner,
            string SrcFilename, string DestFilename, Size SrcSize, 
            bool AutoAdjustSize, ImageFormat format)
        {
            return SaveImageFromURL(Owner, SrcFilename, DestFilename, SrcSize,
                                    AutoAdjustSize, format, null);
        }
        public static bool SaveImageFromURL(Form Owner, 
            string SrcFilename, string DestFilename, Size SrcSize, 
            bool AutoAdjustSize, ImageFormat format, int quality)
        {
            EncoderParameters encoderParams = new EncoderParameters();
            encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

            return SaveImageFromURL(Owner, SrcFilename, DestFilename, SrcSize,
                                    AutoAdjustSize, format, encoderParams);
        }
        /// <summary>
        /// Unlike the thumbnail path, this saves the image at whatever size the native call
        /// produced, with no size check.
        /// </summary>
        public static bool SaveImageFromURL(Form Owner,
            string SrcFilename, string DestFilename, Size SrcSize, 
            bool AutoAdjustSize, ImageFormat format, EncoderParameters encoderParams)
	    {
            Image image = CreateImageFromURL(Owner, SrcFilename, SrcSize, AutoAdjustSize);
            if (image == null)
                return false;

            bool bRc;
            try
            {
                bRc = CaptureItLib.SaveImage(image, DestFilename, format, encoderParams);
            }
            finally
            {
                // Disposal runs even when the save throws, so the managed bitmap is released on
                // every path.
                image.Dispose();
                image = null;
            }
            return bRc;
	    }

        // SaveImage ------------------------------------------------------------
        public static bool SaveImage(Image image, string DestFilename, ImageFormat format)
        {
            return SaveImage(image, DestFilename, format, null);
        }
        public static bool SaveImage(Image image, string DestFilename, ImageFormat format, int quality)
        {
            EncoderParameters encoderParams = new EncoderParameters();
            encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

            return SaveImage(image, DestFilename, format, encoderParams);
        }
        public static bool SaveImage(Image image, string DestFilename, ImageFormat format, EncoderParameters encoderParams)
        {
            if (image == null)
                return false;

            // search for our codec
            String szMimeType;
            // Only these five formats are mapped to a MIME type. Any other format, such as Icon or
            // Emf, returns false without writing a file.
            if (format == ImageFormat.Bmp)
                szMimeType = "image/bmp";
            else if (format == ImageFormat.Jpeg)
                szMimeType = "image/jpeg";
            else if (format == ImageFormat.Gif)
                szMimeType = "image/gif";
            else if (format == ImageFormat.Tiff)
                szMimeType = "image/tiff";
            else if (format == ImageFormat.Png) 
                szMimeType = "image/png";
            else
                return false;

            // Encoders are looked up fresh on each call, and their MIME types are compared without
            // regard to case.
            ImageCodecInfo[] ImageCodecs = ImageCodecInfo.GetImageEncoders();

            foreach (ImageCodecInfo codec in ImageCodecs)
            {
                if (String.Compare(codec.MimeType, szMimeType, true) == 0)
                {
                    // The first matching encoder is used. A write failure surfaces as an exception
                    // from Save, not as a false return.
                    image.Save(DestFilename, codec, encoderParams);
                    return true;
                }
            }

            // This is reached when no installed encoder matches the MIME type.
            return false;
        }
    }
}

namespace System.Windows.Forms
{
    /// <summary>
    /// Deriving from FolderNameEditor is what makes its protected nested FolderBrowser type
    /// reachable here.
    /// </summary>
    public class DirBrowser : FolderNameEditor
    {
        /// <summary>
        /// A single dialog instance is reused across every ShowDialog call.
        /// </summary>
        private FolderBrowser fb = new FolderBrowser();
        private string m_Description;
        /// <summary>
        /// This holds InitPath only until the first dialog run. The dialog itself always opens at
        /// My Computer.
        /// </summary>
        private string m_ReturnPath;

        /// <summary>
        /// With the defaults, ReturnPath starts empty and the description is "Select Directory".
        /// </summary>
        public DirBrowser() : this(string.Empty) 
        { }

        public DirBrowser(string InitPath) : this(InitPath, "Select Directory")
        {}

        public DirBrowser(string InitPath, string Description)
        {
            m_ReturnPath = InitPath;
            m_Description = Description;
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public string ReturnPath
        {
            get { return m_ReturnPath; }
        }


        private DialogResult RunDialog(IWin32Window owner)
        {
            // The description is copied on each run, so changes made between calls take effect the
            // next time the dialog opens.
            fb.Description = Description;
            fb.StartLocation = FolderNameEditor.FolderBrowserFolder.MyComputer;

            DialogResult ret;
            // A null owner falls back to the parameterless ShowDialog, so both public overloads
            // can share this method.
            if (owner == null)
                ret = fb.ShowDialog();
            else
                ret = fb.ShowDialog(owner);

            // Any result other than OK, such as Cancel, clears ReturnPath to empty and discards
            // the previous selection.
            if (ret == DialogResult.OK)
            {
                    m_ReturnPath = fb.DirectoryPath;
            }
            else
            {
                m_ReturnPath = string.Empty;
            }

            return ret;
        }

        public DialogResult ShowDialog()
        {
            return RunDialog(null);
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            return RunDialog(owner);
        }

    }
}
