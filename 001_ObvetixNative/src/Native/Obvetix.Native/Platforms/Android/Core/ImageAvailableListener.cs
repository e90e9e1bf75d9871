/*
 * Takes frames from an Android ImageReader, copies the first plane of each acquired image into a
 * new byte array, and raises Photo with that array. The image is closed afterwards so the reader
 * can hand out further frames.
 */
using Android.Media;
using Obvetix.Native.Core.Utilities;
using Image = Android.Media.Image;

namespace Obvetix.Native.Platforms.Android.Core;

public class ImageAvailableListener : Java.Lang.Object, ImageReader.IOnImageAvailableListener
{
    public event EventHandler<byte[]> Photo;

    public void OnImageAvailable(ImageReader reader) => CoreUtility.ExecuteMethod(
        $"{nameof(ImageAvailableListener)}.{nameof(OnImageAvailable)}",
        delegate
        {
            Image image = null;
            try
            {
                image = reader?.AcquireNextImage();
                if (image == null)
                {
                    return;
                }

                var buffer = image.GetPlanes()?[0].Buffer;
                if (buffer == null)
                {
                    return;
                }

                // Subscribers get this managed copy, not the native buffer, so the bytes stay
                // usable after the image is closed in finally.
                byte[] imageBytes = new byte[buffer.Capacity()];
                buffer.Get(imageBytes);

                Photo?.Invoke(this, imageBytes);

                buffer.Clear();
            }
            catch (Exception exception)
            {
                CoreUtility.Logger.LogError($"{nameof(ImageAvailableListener)}.{nameof(OnImageAvailable)}", exception);
            }
            finally
            {
                // Close runs on every path, including the early returns and a logged exception.
                // This gives the image back to the reader.
                image?.Close();
            }
        });
}
