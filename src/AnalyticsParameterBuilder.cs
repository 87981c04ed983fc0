/*
 * Collects event parameters as a string-to-object dictionary through chained Add calls.
 */
using System.Collections.Generic;

public class AnalyticsParameterBuilder
{
    private Dictionary<string, object> dictionary;

    public AnalyticsParameterBuilder(Dictionary<string, object> dictionary = null)
    {
        // A passed dictionary is used directly, not copied, so Add changes the caller's dictionary
        // and Build returns that same instance.
        this.dictionary = dictionary != null ? dictionary : new Dictionary<string, object>();
    }

    public AnalyticsParameterBuilder() : this(null)
    {
    }

    public Dictionary<string, object> Build()
    {
        return dictionary;
    }

    public AnalyticsParameterBuilder Add(string key, object value)
    {
        // Dictionary.Add throws on a duplicate key.
        dictionary.Add(key, value);
        return this;
    }

}
