/*
 * Adds a typed navigation parameter to the search view model: when query attributes arrive, the
 * entry keyed by TParameter's type name is stored in Parameter before the base class handles the
 * query.
 */
namespace Obvetix.Native.ViewModels;

public abstract class BaseSearchViewModel<TParameter, TSearchItem> : BaseSearchViewModel<TSearchItem>
    where TParameter : class
{
    #region  UI Bound Properties

    private TParameter _parameter;

    public TParameter Parameter
    {
        get => _parameter;
        set => SetProperty(ref _parameter, value);
    }

    #endregion

    #region Public Methods

    public override void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        ExecuteMethod(() => 
        {
            //Get parameter value from query
            if (query.TryGetValue(typeof(TParameter).Name, out var parameter))
            {
                // A value of another type becomes null here rather than throwing.
                Parameter = parameter as TParameter;
            }

            base.ApplyQueryAttributes(query);
        });
    }

    #endregion
}
