/*
 * Reads the country file once, on first use, into a dictionary keyed by country name. The state
 * and city lists are then built by splitting that country's stored parts on each request. Nothing
 * here reloads or changes the cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Pick lists for the IPTC country, state and city cells, read once from
    /// Contents\CountriesStatesCities.txt beside the program: one line per country,
    /// "Country|State;State;...|City;City;...". An unknown country gives empty lists.
    /// </summary>
    public static class CountriesStatesCities
    {
        private static Dictionary<string, string[]> _countries;

        private static Dictionary<string, string[]> Countries
        {
            get
            {
                if (_countries == null)
                {
                    // Lines starting with "#" are skipped. A country that appears twice in the
                    // file makes ToDictionary throw. A failed read leaves the cache null, so the
                    // next call reads the file again.
                    _countries = File.ReadLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Contents", "CountriesStatesCities.txt"))
                        .Where(line => !line.StartsWith("#"))
                        .Select(line => line.Split('|'))
                        .ToDictionary(parts => parts[0]);
                }
                return _countries;
            }
        }

        public static List<string> GetCountriesList()
        {
            return Countries.Keys.ToList();
        }

        public static List<string> GetStatesList(string country)
        {
            return GetList(country, 1);
        }

        public static List<string> GetCitiesList(string country)
        {
            return GetList(country, 2);
        }

        private static List<string> GetList(string country, int part)
        {
            string[] parts;
            if (country == null || !Countries.TryGetValue(country, out parts))
            {
                return new List<string>();
            }
            // Index 1 holds the states and index 2 the cities, so every line needs both
            // separators. Empty entries are dropped: "A|s1;;s2|" gives states ["s1", "s2"] and no
            // cities. Each call returns a new list.
            return parts[part].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
