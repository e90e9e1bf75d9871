/*
 * Handles, asynchronously, a video passed in as a MAUI FileResult.
 */
using Microsoft.Maui.Storage;

namespace Obvetix.Native.ViewModels.Interfaces;

public interface IVideoHandler
{
	Task HandleVideoAsync(FileResult videoData);
}
