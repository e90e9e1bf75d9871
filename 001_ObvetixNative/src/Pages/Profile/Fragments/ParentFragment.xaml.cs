/*
 * Builds the profile's parent section in code: a title, a subtitle and a scrolling stack holding a
 * parenting choice, a child-count segment and a bound children list whose items come from a
 * template selector. The child controls show only while HasChildrenAtHome is true.
 */
using Obvetix.Native.Controls.Editors;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;
using App = Obvetix.Native.MainApp;

namespace Obvetix.Native.Pages.Profile.Fragments
{
	public partial class ParentFragment : BaseContentView, IProfileFragment
	{
		private ParentFragment profileParentFragment;

		public ParentFragment() : base(nameof(ParentFragment))
		{
			InitializeComponent();
		}

		/// <summary>
		/// A binding context of any other type makes this cast throw.
		/// </summary>
		public IProfileContentViewModel ViewModel => (ProfileParentViewModel)BindingContext;

		private object LoadAddNewChildTemplate()
		{
			Label addChildLabel = new Label
			{
				Style = (Style)Resources["AddChildLabelStyle"],
				Margin = new Thickness(0, 15, 0, 0)
			};
			// The source is the fragment, so the bindings reach its view model and not the list
			// item the template is drawn for.
			addChildLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.Text_Add_Child", source: this));
			TapGestureRecognizer addChildTap = new TapGestureRecognizer();
			addChildTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AddNewChildCommand", source: this));
			addChildLabel.GestureRecognizers.Add(addChildTap);
			return addChildLabel;
		}

		private void InitializeComponent()
		{
			profileParentFragment = this;

			Resources.Add("AddChildLabelStyle", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter{ Property = Label.TextColorProperty    , Value=App.Current.Resources["ProfileParentAddChildButtonTextColor"] },
					new Setter{ Property = Label.FontFamilyProperty   , Value="QuicksandBold" },
					new Setter{ Property = Label.FontSizeProperty     , Value=16d              },
				}
			});

			Resources.Add("ChildTitleLabelStyle", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter{ Property = Label.TextColorProperty    , Value=App.Current.Resources["White"] },
					new Setter{ Property = Label.FontFamilyProperty   , Value="QuicksandBold" },
					new Setter{ Property = Label.FontSizeProperty     , Value=20d              },
				}
			});

			Resources.Add("SeparatorStyle", new Style(typeof(BoxView))
			{
				Setters =
				{
					new Setter{ Property = BoxView.BackgroundColorProperty  , Value=App.Current.Resources["White"] },
					new Setter{ Property = BoxView.OpacityProperty          , Value=0.1              },
					new Setter{ Property = BoxView.HeightRequestProperty    , Value=1d               },
				}
			});

			DataTemplate parentChildDataTemplate = new DataTemplate(LoadDataTemplate);
			Resources.Add("ParentChildDataTemplate", parentChildDataTemplate);

			DataTemplate addNewChildDataTemplate = new DataTemplate(LoadAddNewChildTemplate);
			Resources.Add("AddNewChildDataTemplate", addNewChildDataTemplate);

			ParentDataTemplateSelector parentDataTemplateSelector = new ParentDataTemplateSelector()
			{
				ChildItemTemplate        = parentChildDataTemplate,
				AddNewChildItemTemplate  = addNewChildDataTemplate
			};
			Resources.Add("parentDataTemplateSelector", parentDataTemplateSelector);

			Grid grid = new Grid
			{
				Margin = new Thickness(0, 0, 0, 80),
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto }, // Row 0: Title
                    new RowDefinition { Height = GridLength.Auto }, // Row 1: Subtitle
                    new RowDefinition { Height = GridLength.Star }   // Row 2: Parenting  
                }
			};

			Label titleLabel = new Label
				{
				  Style = (Style)App.Current.Resources["Header1"],
				  TextColor = (Color)App.Current.Resources["White"],
				  Margin = new Thickness (24, 5, 24, 5),
				  AutomationId = Automation.ProfileShellPage_Parent_HeaderTitleLabel
                };
			titleLabel.SetBinding(Label.TextProperty,
				((ProfileParentViewModel s) => s.Text_Title));
			grid.Add(titleLabel, 0);

			Label subTitleLabel = new Label
			{
				Style = (Style)App.Current.Resources["SubHeader"],
				TextColor = (Color)App.Current.Resources["OffWhite"],
				Margin = new Thickness(24,5,24,10),
				LineHeight = 1
			};
			subTitleLabel.SetBinding(Label.TextProperty,
				((ProfileParentViewModel s) => s.Text_Subtitle));
			grid.Add(subTitleLabel, 0, 1);

			ScrollView sv = new ScrollView { 
				Margin = new Thickness(24, 0, 24, 0),
			};
			Grid.SetRow(sv, 2);

			StackLayout parentStack = new StackLayout
			{
				
			};

			{
				FormButtonList formBtnParent = new FormButtonList() { };
				formBtnParent.SetBinding(FormButtonList.ItemsSourceProperty,
					((ProfileParentViewModel s) => s.ParentingItemsSource));
				formBtnParent.SetBinding(FormButtonList.SelectedItemProperty,
					((ProfileParentViewModel s) => s.SelectedParenting));
				formBtnParent.SetBinding(FormButtonList.LabelTextProperty,
					((ProfileParentViewModel s) => s.Text_Directions));
				formBtnParent.SetBinding(FormButtonList.HasErrorProperty,
					((ProfileParentViewModel s) => s.HasParentError));

				parentStack.Add(formBtnParent);
			}

			{
				FormSegment formSegmentChildCount = new FormSegment() { Margin = new Thickness(0, 15, 0,0)};
				formSegmentChildCount.SetBinding(FormSegment.ItemsSourceProperty,
					((ProfileParentViewModel s) => s.ChildrenCountItemsSource));
				formSegmentChildCount.SetBinding(IsVisibleProperty,
					((ProfileParentViewModel s) => s.HasChildrenAtHome));
				formSegmentChildCount.SetBinding(FormSegment.SelectedItemProperty,
					((ProfileParentViewModel s) => s.SelectedChildCount));
				formSegmentChildCount.SetBinding(FormSegment.LabelTextProperty,
					((ProfileParentViewModel s) => s.Text_Children_Directions));
				formSegmentChildCount.SetBinding(FormSegment.HasErrorProperty,
					((ProfileParentViewModel s) => s.HasChildrenError));

				BoxView separator = new BoxView
				{
					Style = (Style)Resources["SeparatorStyle"],
					Margin = new Thickness(0, 15, 0, 0)
				};

				separator.SetBinding(IsVisibleProperty,
					((ProfileParentViewModel s) => s.HasChildrenAtHome));

				parentStack.Add(formSegmentChildCount);
				parentStack.Add(separator);
			}
			{
				StackLayout childStack = new StackLayout
				{
					Margin = new Thickness(0, 0, 0, 10),
					AutomationId = Automation.ProfileShellPage_Parent_ChildrenContainer
                };

				childStack.SetBinding(BindableLayout.ItemsSourceProperty,
					((ProfileParentViewModel s) => s.ChildrenList));
				BindableLayout.SetItemTemplateSelector(childStack, parentDataTemplateSelector);

				childStack.SetBinding(IsVisibleProperty,
					((ProfileParentViewModel s) => s.HasChildrenAtHome));

				parentStack.Add(childStack);
			}



			sv.Content = parentStack;

			grid.Add(sv);

			Content = grid;
		}
	}
}
