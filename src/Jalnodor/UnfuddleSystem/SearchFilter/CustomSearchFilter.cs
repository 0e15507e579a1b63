/*
 * Decides whether a log entry passes a set of user filters, and can report which type a passing
 * entry came from. Filters are added with the Add methods and cleared with ClearFilters. Allowed
 * runs four checks in order: keyword groups, message kinds, system names and type names. An entry
 * passes only if every check passes, and a check with an empty filter list passes everything. The
 * type check leaves its report in _searchResultInfo, and Allowed sends that report to the
 * registered output.
 */
using System;
using System.Collections.Generic;
using Jalnodor.UnfuddleSystem.Helpers;

namespace Jalnodor.UnfuddleSystem.SearchFilter
{
    public class CustomSearchFilter
    {
        public delegate void SearchOutput(string searchResults);
        private SearchOutput ResultsSearchOutput = null;
        /// <summary>
        /// Each entry is one keyword group: a message matches if it contains all words of any one
        /// group.
        /// </summary>
        private List<string[]> _keywords = new List<string[]>();
        /// <summary>
        /// Message kinds to accept; NONE and duplicates are never stored.
        /// </summary>
        private List<MessageFilter> _filterID = new List<MessageFilter>();
        private List<string> _systems = new List<string>();
        /// <summary>
        /// Name suffixes compared against the full type name of the object that logged the entry.
        /// </summary>
        private List<string> _types = new List<string>();

        /// <summary>
        /// Report from the type check in the current Allowed call; it is emptied at the start of
        /// each call and again after being sent.
        /// </summary>
        private string _searchResultInfo = string.Empty;


        public CustomSearchFilter() { }

        #region public methods

        /// <summary>
        /// Groups are not deduplicated, and an empty group matches every message because
        /// ContainsAll with no keywords is true.
        /// </summary>
        public void AddKeywordFilter(string[] keywords)
        {
            _keywords.Add(keywords);
        }
        public void AddMessageFilter(MessageFilter filterID)
        {
            if (filterID == MessageFilter.NONE) { return; }
            if (_filterID.Contains(filterID)) { return; }
            _filterID.Add(filterID);
        }
        public void AddSystemFilter(string system)
        {
            if (string.IsNullOrEmpty(system)) { return; }
            if (_systems.Contains(system)) { return; }
            _systems.Add(system);
        }
        public void AddTypeFilter(string type)
        {
            if (string.IsNullOrEmpty(type)) { return; }
            if (_types.Contains(type)) { return; }
            _types.Add(type);
        }
        /// <summary>
        /// Uses an exact list lookup that is case-sensitive, unlike the check in
        /// CheckFilterSystemConditions, which ignores case.
        /// </summary>
        public bool FilterContainsSystem(string system)
        {
            if (!string.IsNullOrEmpty(system) && _systems.Contains(system))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The registered output delegate stays in place.
        /// </summary>
        public void ClearFilters()
        {
            _keywords.Clear();
            _filterID.Clear();
            _systems.Clear();
            _types.Clear();
        }
        /// <summary>
        /// Replaces any earlier target; passing null turns reporting off.
        /// </summary>
        public void RegisterSearchOutput(SearchOutput resultsTarget)
        {
            ResultsSearchOutput = resultsTarget;
        }
        #endregion public methods

        /// <summary>
        /// Stops at the first failing check. Example: with the keyword group ["load", "fail"], the
        /// message "Failed to load asset" passes the keyword check because both words appear when
        /// case is ignored. A report is sent only if type filters are set and matched.
        /// </summary>
        public bool Allowed(LogInfo logInfo)
        {
            _searchResultInfo = string.Empty;
            if (!CheckKeywordConditions(logInfo)) { return false; }
            if (!CheckFilterIDConditions(logInfo)) { return false; }
            if (!CheckFilterSystemConditions(logInfo)) { return false; }
            if (!CheckTypeIDConditions(logInfo)) { return false; }
            if (ResultsSearchOutput != null && _searchResultInfo != string.Empty)
            {
                ResultsSearchOutput(_searchResultInfo);
                _searchResultInfo = string.Empty;
            }
            return true;
        }

        #region private methods
        private bool CheckKeywordConditions(LogInfo logInfo)
        {
            bool meetsConditions = false;
            if (_keywords.Count == 0)
            {
                meetsConditions = true;
            }
            else
            {
                for (int i = 0; i < _keywords.Count && !meetsConditions; i++)
                {
                    meetsConditions = UnfuddleHelpers.ContainsAll(logInfo.message, _keywords[i]);
                }
            }
            return meetsConditions;
        }

        private bool CheckFilterIDConditions(LogInfo logInfo)
        {
            bool meetsConditions = false;
            if (_filterID.Count == 0)
            {
                meetsConditions = true;
            }
            else
            {
                for (int i = 0; i < _filterID.Count && !meetsConditions; i++)
                {
                    meetsConditions = logInfo.filterID == _filterID[i];
                }
            }
            return meetsConditions;
        }

        private bool CheckFilterSystemConditions(LogInfo logInfo)
        {
            bool meetsConditions = false;
            // Messages without a system name pass even when system filters are set; otherwise the
            // name must equal one of the filters, ignoring case.
            if (string.IsNullOrEmpty(logInfo.systemName) || _systems.Count == 0)
            {
                meetsConditions = true;
            }
            else
            {
                for (int i = 0; i < _systems.Count && !meetsConditions; i++)
                {
                    meetsConditions = string.Equals(logInfo.systemName, _systems[i], StringComparison.OrdinalIgnoreCase);
                }
            }
            return meetsConditions;
        }

        private bool CheckTypeIDConditions(LogInfo logInfo)
        {
            bool meetsConditions = false;
            // Entries logged without a source object have no typeID, so they pass every type
            // filter.
            if (logInfo.typeID == null || _types.Count == 0)
            {
                meetsConditions = true;
            }
            else
            {
				string currTypeStr = logInfo.typeID.type.ToString();
                for (int i = 0; i < _types.Count && !meetsConditions; i++)
                {
					// Suffix match: the filter "Command" accepts every type whose full name ends
					// in Command, and "EchoCommand" accepts
					// Jalnodor.UnfuddleSystem.Commands.EchoCommand.
					meetsConditions = currTypeStr.EndsWith(_types[i]);
                }
                // The report is built only when an output target is registered to receive it.
                if(meetsConditions && ResultsSearchOutput != null)
                {
					// Drops the namespace from the name: "Jalnodor.X.EchoCommand" becomes
					// "EchoCommand".
					int strIdx = currTypeStr.LastIndexOf('.');
					_searchResultInfo = string.Format ("-- Type '{0}', UID: {1} --", currTypeStr.Substring (strIdx + 1), logInfo.typeID.typeID);
                }
            }
            return meetsConditions;
        }
        #endregion private methods
    }
}
