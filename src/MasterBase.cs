/*
 * Fills a subclass's properties by reflection from name/value string pairs. Each key is looked up
 * as a public or non-public instance property; int and double properties get parsed values and
 * string properties get the raw text. Other property types are left unchanged.
 */
using System.Collections.Generic;
using System.Reflection;

public class MasterBase
{
    public void Load(Dictionary<string, string> param)
    {
        foreach (string key in param.Keys)
        {
            SetField(key, param[key]);
        }
    }

    void SetField(string key, string value)
    {
        PropertyInfo p = this.GetType().GetProperty(key, (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance));
        if (p.PropertyType == typeof(int))
        {
            p.SetValue(this, int.Parse(value), null);
        }
        else if (p.PropertyType == typeof(string))
        {
            p.SetValue(this, value, null);
        }
        else if (p.PropertyType == typeof(double))
        {
            // Invariant culture makes "1.5" parse as 1.5 in every locale.
            p.SetValue(this, double.Parse(value, System.Globalization.CultureInfo.InvariantCulture), null);
        }
    }
}
