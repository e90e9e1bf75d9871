/*
 * Carries a captured photo or video to event handlers as raw bytes, a file path and a rotation.
 * The image and video views of that data are built lazily on first access.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace Obvetix.Native.Events
{
    public class MediaCapturedEventArgs : EventArgs
    {
        private readonly System.Lazy<Microsoft.Maui.Controls.ImageSource> _imageSource;
		private readonly System.Lazy<Microsoft.Maui.Storage.FileResult> _mediaSource;
		private readonly string _path;

        public MediaCapturedEventArgs(string path = null, byte[] imageData = null, double rotation = 0.0)
		{
			_path = path;
            // Lazy defers creation until Image or Video is first read and then caches the result
            // for later reads.
            _imageSource = new System.Lazy<ImageSource>(GetImageSource);
            _mediaSource = new System.Lazy<FileResult>(GetMediaSource);
            Rotation = rotation;
            ImageData = imageData;
		}

		public byte[] ImageData { get; }

        public double Rotation { get; }

        public ImageSource Image
        {
            get
            {
                return _imageSource.Value;
            }
        }

		public FileResult Video
        {
            get
            {
                return _mediaSource.Value;
            }
        }

        /// <summary>
        /// Bytes take priority over the path. The stream factory makes a fresh MemoryStream on each
        /// call, so the image can be loaded more than once. A path alone converts implicitly to a
        /// file ImageSource, and with neither, Image is null.
        /// </summary>
        private ImageSource GetImageSource()
        {
            if (ImageData != null)
            {
                return ImageSource.FromStream(() => new System.IO.MemoryStream(ImageData));
            }
            return !string.IsNullOrWhiteSpace(_path) ? _path : null;
        }

        private FileResult GetMediaSource()
        {
            return string.IsNullOrWhiteSpace(_path) ? null : new FileResult(_path);
        }
    }
}
