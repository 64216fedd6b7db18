namespace BravaRex.Common
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Reads the rows of one table of a simulator file into objects of type T.
    /// The first line names T's properties, separated by ',' (or tab); each further line is one item.
    /// Empty lines and lines starting with '#' are skipped, and so are empty cells. Numbers may be
    /// written in hex with 0x, booleans as true/false or 1/0, enumerations by name or number.
    /// </summary>
    public static class TableReader<T> where T : new()
    {
        public static List<T> ReadItems(string text)
        {
            var items = new List<T>();
            var lines = (text ?? string.Empty).Split('\n')
                .Select(l => l.Trim())
                .Where(l => l.Length > 0 && !l.StartsWith("#", StringComparison.Ordinal))
                .ToList();
            if (lines.Count == 0)
            {
                return items;
            }

            PropertyInfo[] columns = Split(lines[0]).Select(name =>
            {
                PropertyInfo property = typeof(T).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanWrite || property.GetSetMethod() == null)
                {
                    throw new FormatException(typeof(T).Name + " has no settable column " + name);
                }

                return property;
            }).ToArray();

            foreach (string line in lines.Skip(1))
            {
                string[] cells = Split(line);
                T item = new T();
                for (int i = 0; i < cells.Length && i < columns.Length; i++)
                {
                    if (cells[i].Length > 0)
                    {
                        columns[i].SetValue(item, Parse(cells[i], columns[i].PropertyType));
                    }
                }

                items.Add(item);
            }

            return items;
        }

        private static string[] Split(string line)
        {
            return line.Split(',', '\t').Select(c => c.Trim()).ToArray();
        }

        private static object Parse(string cell, Type type)
        {
            if (type == typeof(string))
            {
                return cell;
            }

            if (type == typeof(bool))
            {
                return cell == "1" || (cell != "0" && bool.Parse(cell));
            }

            if (type.IsEnum)
            {
                return Enum.Parse(type, cell, true);
            }

            if (cell.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                ulong raw = ulong.Parse(cell.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                return Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            }

            return Convert.ChangeType(decimal.Parse(cell, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
        }
    }
}
