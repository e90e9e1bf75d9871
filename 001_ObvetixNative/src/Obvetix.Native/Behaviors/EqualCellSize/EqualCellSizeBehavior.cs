/*
 * Makes every answer-option cell in a CollectionView as tall as its tallest child. Attaching
 * subscribes to the control's ChildAdded, which records each new child view and hooks its
 * SizeChanged. ChildSizeChanged then tracks the largest height seen. Once as many distinct views
 * have reported as the control has items, plus header and footer, it sets HeightRequest on the
 * option cells. Detaching unhooks those same handlers through the control stored on attach, so
 * attach must come before detach.
 */
using System;
using System.Collections.Generic;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls;
using static Obvetix.Native.Core.Utilities.CoreUtility;

namespace Obvetix.Native.Behaviors.EqualCellSize;

/// <summary>
/// A culmulation of effects basically to keep track of the max height and set it after we get it.
/// This obviously causes a bit of "popping" but it's a lot better than it was before.
/// </summary>
public class EqualCellSizeBehavior : Behavior<CollectionView>
{
    /// <summary>
    /// Every child view seen through ChildAdded, in arrival order; both the resize pass and the
    /// unhooking in OnDetachingFrom walk this list.
    /// </summary>
    private List<View> _itemsView;
    /// <summary>
    /// The CollectionView stored in OnAttachedTo, read later for its items source, header and
    /// footer.
    /// </summary>
    private CollectionView _control;
    /// <summary>
    /// Number of distinct views that have raised SizeChanged, copied from _measuredViews after each
    /// event.
    /// </summary>
    private int _count;
    /// <summary>
    /// A set, so a view that resizes several times counts only once toward _count.
    /// </summary>
    private readonly HashSet<View> _measuredViews = new HashSet<View>();
    /// <summary>
    /// Largest height reported by any child, header and footer included; it only grows and is not
    /// reset while attached.
    /// </summary>
    private double _maxHeight;

    protected override void OnAttachedTo(CollectionView bindable)
    {
        // The body runs through CoreUtility.ExecuteMethod under a name built from class and
        // method, as do the other handlers here.
        CoreUtility.ExecuteMethod($"{nameof(EqualCellSizeBehavior)}.{nameof(OnAttachedTo)}", () =>
                                                        {
                                                            base.OnAttachedTo(bindable);

                                                            _control = bindable;
                                                            _control.ChildAdded += ChildAdded;
                                                            // Only this list is recreated on attach;
                                                            // _measuredViews, _count and _maxHeight keep their
                                                            // earlier values.
                                                            _itemsView = new List<View>();
                                                        });
    }

    protected override void OnDetachingFrom(CollectionView bindable)
    {
        CoreUtility.ExecuteMethod($"{nameof(EqualCellSizeBehavior)}.{nameof(OnDetachingFrom)}", () =>
                                                           {
                                                               base.OnDetachingFrom(bindable);

                                                               _control.ChildAdded -= ChildAdded;

                                                               // Removes the SizeChanged handler from each tracked
                                                               // view so they no longer call back into this
                                                               // behavior.
                                                               foreach (View view in _itemsView)
                                                               {
                                                                   view.SizeChanged -= ChildSizeChanged;
                                                               }
                                                           });
    }

    private void ChildAdded(object sender, ElementEventArgs e)
    {
        CoreUtility.ExecuteMethod($"{nameof(EqualCellSizeBehavior)}.{nameof(ChildAdded)}", () =>
                                                      {
                                                          // Assumes each added child is a View, because the
                                                          // null-forgiving dereference below has no guard for
                                                          // other element kinds.
                                                          var view = e.Element as View;
                                                          view!.SizeChanged += ChildSizeChanged;
                                                          // Tracked so the resize pass can reach this view
                                                          // even if it never raises SizeChanged itself.
                                                          _itemsView.Add(view);
                                                      });
    }

    private void ChildSizeChanged(object sender, EventArgs e)
    {
        CoreUtility.ExecuteMethod($"{nameof(EqualCellSizeBehavior)}.{nameof(ChildSizeChanged)}", () =>
                                                            {
                                                                // Repeated reports from the same view are absorbed
                                                                // by the set, so _count counts views, not events.
                                                                _measuredViews.Add((View)sender);
                                                                _count = _measuredViews.Count;

                                                                // This logic is a stab because we don't have a type we can set the
                                                                // height on of type view. iterating and testing against controls was considered,
                                                                // but doesn't feel a lot better than this so far.
                                                                var view = sender as View;

                                                                if (view!.Height > _maxHeight)
                                                                {
                                                                    _maxHeight = view.Height;
                                                                }

                                                                // Expected number of children: one per item in
                                                                // ItemsSource, counted with the EnumberableCount
                                                                // extension.
                                                                int itemsCount = _control.ItemsSource.EnumberableCount();

                                                                // A header, given either as a template or as a
                                                                // value, appears as one extra child, so it is
                                                                // counted; the footer check below works the same
                                                                // way.
                                                                if (_control.HeaderTemplate is not null || _control.Header != null)
                                                                {
                                                                    itemsCount += 1;
                                                                }

                                                                if (_control.FooterTemplate is not null || _control.Footer != null)
                                                                {
                                                                    itemsCount += 1;
                                                                }

                                                                // Example: four items plus a header give itemsCount
                                                                // 5, so the pass first runs when the fifth distinct
                                                                // view reports and then again on every later size
                                                                // change.
                                                                if (_count >= itemsCount)
                                                                {
                                                                    foreach (View? item in _itemsView)
                                                                    {
                                                                        // Going to do some heigt checking here which is a bit ugly in MAUI.
                                                                        if (item?
                                                                                .BindingContext is
                                                                            ActionMultipleChoiceOptionItem)
                                                                        {
                                                                            // Fill the VIEW!
                                                                            var sizingItem =
                                                                                item.BindingContext as
                                                                                    ActionMultipleChoiceOptionItem;

                                                                            // Prompts and headers don't need to be sized
                                                                            if (sizingItem is { IsPrompt: false, IsHeader: false })
                                                                            {
                                                                                // Prompt and header items keep their own height but
                                                                                // still feed _maxHeight. If this resizes a view, its
                                                                                // SizeChanged runs the handler again, finds no
                                                                                // taller height and reapplies the same value.
                                                                                item.HeightRequest = _maxHeight;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            });
    }
}
