/*
 * Holds display data for a three-step progress indicator: a caption and an icon for each step,
 * plus one overall progress value. Each setter passes its backing field to the inherited
 * SetProperty, so every property change goes through that single method.
 */
using Obvetix.Native.Core;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Data.Models.UI;

public class StepProgressItem : PropertyClass
{
	/// <summary>
	/// Fields start as null, and _progress as 0, until their setters run.
	/// </summary>
	private string _step1Caption; 
	private string _step2Caption; 
	private string _step3Caption;
	private double _progress;
	private ImageSource _step1Icon;
	private ImageSource _step2Icon;
	private ImageSource _step3Icon;

	public string Step1Caption
	{
		get { return _step1Caption; }
		set { SetProperty(ref _step1Caption, value); }
	}

	public string Step2Caption
	{
		get { return _step2Caption; }
		set { SetProperty(ref _step2Caption, value); }
	}

	public string Step3Caption
	{
		get { return _step3Caption; }
		set { SetProperty(ref _step3Caption, value); }
	}
	
	/// <summary>
	/// No range is enforced here, so any double value is stored as given.
	/// </summary>
	public double Progress
	{
		get { return _progress; }
		set { SetProperty(ref _progress, value); }
	}

	public ImageSource Step1Icon
	{
		get { return _step1Icon; }
		set { SetProperty(ref _step1Icon, value); }
	}
	
	public ImageSource Step2Icon
	{
		get { return _step2Icon; }
		set { SetProperty(ref _step2Icon, value); }
	}
	
	public ImageSource Step3Icon
	{
		get { return _step3Icon; }
		set { SetProperty(ref _step3Icon, value); }
	}
	
	public StepProgressItem()
	{
		
	}
}
