/*
 * Base for table rows. ToString dumps every public property and then every public field, found by
 * reflection on the runtime type, so subclasses need no formatting code of their own.
 */
using System;
using System.Text;
using System.Reflection;

public class Table_DataBase
{
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        Type type = this.GetType();

        PropertyInfo[] properties = type.GetProperties();
        sb.AppendFormat("PropertyInfo---");


        foreach (var item in properties)
        {
            sb.AppendFormat("Name: {0}：{1}  ", item.Name, item.GetValue(this, null));
        }

        sb.AppendFormat("\nFieldInfo---");
        // GetFields with no binding flags returns only public fields, so private and protected
        // fields are left out of the dump.
        FieldInfo[] fields = type.GetFields();

        foreach (var item in fields)
        {
            sb.AppendFormat("Name: {0} : {1}  ", item.Name, item.GetValue(this));
        }
        return sb.ToString();
    }
}
