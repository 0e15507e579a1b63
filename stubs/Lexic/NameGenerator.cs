// Stand-in for the Lexic name generator component, written for this build. namesSourceClass names
// a Lexic.BaseNames subclass (for example "Beldabex.MaleOrderNames") found by reflection; its static
// GetRules() gives rules such as "%20prefix%100first%100last" and GetSyllableSet(key) the words
// for a key. A name follows one rule picked at random: each "%<n><key>" adds a random word of that
// key with n percent chance; '_' in the words stands for a space.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Lexic
{
    public class NameGenerator : MonoBehaviour
    {
        public string namesSourceClass;

        // Read on first use, not serialized: a copy made by Instantiate reads them afresh.
        [NonSerialized]
        private List<string> m_rules;
        [NonSerialized]
        private Dictionary<string, List<string>> m_sets;

        /// <summary>Reads the rules and word sets of the class that namesSourceClass names.</summary>
        public void LoadFile()
        {
            Type source = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(namesSourceClass))
                .FirstOrDefault(t => t != null && IsNamesSource(t));
            if (source == null)
            {
                throw new ArgumentException("No Lexic.BaseNames class named " + namesSourceClass);
            }
            MethodInfo getSet = source.GetMethod("GetSyllableSet", BindingFlags.Public | BindingFlags.Static);
            m_rules = (List<string>)source.GetMethod("GetRules", BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
            m_sets = new Dictionary<string, List<string>>();
            foreach (string rule in m_rules)
            {
                foreach (Match m in Regex.Matches(rule, @"%(\d+)([^%]+)"))
                {
                    string key = m.Groups[2].Value;
                    if (!m_sets.ContainsKey(key))
                    {
                        m_sets[key] = (List<string>)getSet.Invoke(null, new object[] { key });
                    }
                }
            }
        }

        /// <summary>Lexic.BaseNames is the game's own class, so it is known here by name.</summary>
        private static bool IsNamesSource(Type t)
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType)
            {
                if (b.FullName == "Lexic.BaseNames")
                {
                    return true;
                }
            }
            return false;
        }

        public string GetNextRandomName()
        {
            if (m_rules == null)
            {
                LoadFile();
            }
            string rule = m_rules[UnityEngine.Random.Range(0, m_rules.Count)];
            StringBuilder name = new StringBuilder();
            foreach (Match m in Regex.Matches(rule, @"%(\d+)([^%]+)"))
            {
                List<string> words = m_sets[m.Groups[2].Value];
                if (words.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(m.Groups[1].Value))
                {
                    name.Append(words[UnityEngine.Random.Range(0, words.Count)]);
                }
            }
            return name.ToString().Replace('_', ' ').Trim();
        }
    }
}
