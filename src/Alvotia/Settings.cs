/*
 * Keeps four in-memory key/value stores (booleans, integer flags, floats and strings) and raises
 * events whenever a value is written or everything is cleared. Each Set call writes its store,
 * then fires that type's typed event, then the general SettingsChangedEvent, which carries the key
 * and a category string: k_bools, k_flags, k_numbers, k_tags, or k_all for a reset. Get calls fall
 * back to a caller-supplied default for missing keys through GetValueForKey. The plural Get/Set
 * pairs copy whole stores out and in, and SettingsSerializer uses them to persist a Settings
 * object.
 */
using System;
using System.Collections.Generic;
using Alvotia.Parsing;
using UnityEngine;

using WELRIVEX;

namespace Alvotia
{
    /// <summary>
    /// Simple class for holding settings. This class persists all settings in memory, any serialization responsibilities
    /// are up to the caller (ie. the object that assigns this settings object to something).
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The second argument is one of the k_ category strings, not the new value, so a listener
        /// on this event must read the value back from the Settings passed as the third argument.
        /// </summary>
        public event System.Action<string, string, Settings> SettingsChangedEvent;

        public event System.Action<string, bool, Settings> BooleanChangedEvent;
        public event System.Action<string, int, Settings> FlagChangedEvent;
        public event System.Action<string, float, Settings> NumberChangedEvent;
        public event System.Action<string, string, Settings> TagChangedEvent;

        public event System.Action<Settings> SettingsResetEvent;

        /// <summary>
        /// Category names passed as the type argument of SettingsChangedEvent; k_all marks a reset
        /// that affects every store at once.
        /// </summary>
        public const string k_bools = "bools";
        public const string k_tags = "tags";
        public const string k_flags = "flags";
        public const string k_numbers = "numbers";
        public const string k_all = "all";

        /// <summary>
        /// One store per value type, and keys are independent across stores, so the same key can
        /// hold a boolean and a number at the same time.
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, bool> m_bools = new System.Collections.Generic.Dictionary<string, bool>();
        protected System.Collections.Generic.Dictionary<string, int> m_flags = new System.Collections.Generic.Dictionary<string, int>();
        protected System.Collections.Generic.Dictionary<string, float> m_numbers = new System.Collections.Generic.Dictionary<string, float>();
        protected System.Collections.Generic.Dictionary<string, string> m_tags = new System.Collections.Generic.Dictionary<string, string>();


        /// <summary>
        /// Raises only SettingsResetEvent and one k_all change, not a per-key event for each
        /// removed entry.
        /// </summary>
        public virtual void Reset()
        {
            m_bools.Clear();
            m_flags.Clear();
            m_numbers.Clear();
            m_tags.Clear();

            FireSettingsResetEvent();
        }

        // Boolean -----------------------------------------------------------------------------------

        public bool GetBoolean( string key, bool defaultValue = false )
        {
            // A stored false is returned as false; the default is used only when the key is
            // absent.
            return GetValueForKey<bool>( key, m_bools, defaultValue );
        }

        public void SetBoolean( string key, bool value )
        {
            // Indexer assignment adds or overwrites, so setting an existing key replaces it, and
            // the events fire even when the value is unchanged.
            m_bools[key] = value;

            FireBooleanChangedEvent( key, value );
        }

        public void GetBooleans( out System.Collections.Generic.Dictionary<string, bool> collection )
        {
            // Fills a new dictionary, so edits the caller makes to it do not reach this Settings
            // object.
            collection = new System.Collections.Generic.Dictionary<string, bool>();
            foreach ( var pair in m_bools )
            {
                collection[pair.Key] = pair.Value;
            }
        }

        public void SetBooleans( System.Collections.Generic.Dictionary<string, bool> collection )
        {
            // Replaces the whole store: keys missing from the collection are dropped with no
            // event, then each incoming entry goes through SetBoolean and fires its own events. A
            // null collection just empties the store.
            m_bools.Clear();
            if ( collection != null )
            {
                foreach ( var pair in collection )
                {
                    SetBoolean( pair.Key, pair.Value );
                }
            }
        }


        // Flag -----------------------------------------------------------------------------------

        public int GetFlag( string key, int defaultValue = 0 )
        {
            return GetValueForKey<int>( key, m_flags, defaultValue );
        }

        public void SetFlag( string key, int value )
        {
            m_flags[key] = value;

            FireFlagChangedEvent( key, value );
        }

        public void GetFlags( out System.Collections.Generic.Dictionary<string, int> collection )
        {
            collection = new System.Collections.Generic.Dictionary<string, int>();
            foreach ( var pair in m_flags )
            {
                collection[pair.Key] = pair.Value;
            }
        }

        public void SetFlags( System.Collections.Generic.Dictionary<string, int> collection )
        {
            // Same replace semantics as SetBooleans: clear with no event, then one change
            // notification per incoming entry.
            m_flags.Clear();
            if ( collection != null )
            {
                foreach ( var pair in collection )
                {
                    SetFlag( pair.Key, pair.Value );
                }
            }
        }


        // Number -----------------------------------------------------------------------------------

        public float GetNumber( string key, float defaultValue = 0 )
        {
            return GetValueForKey<float>( key, m_numbers, defaultValue );
        }

        public void SetNumber( string key, float value )
        {
            m_numbers[key] = value;

            FireNumberChangedEvent( key, value );
        }

        public void GetNumbers( out System.Collections.Generic.Dictionary<string, float> collection )
        {
            collection = new System.Collections.Generic.Dictionary<string, float>();
            foreach ( var pair in m_numbers )
            {
                collection[pair.Key] = pair.Value;
            }
        }

        public void SetNumbers( System.Collections.Generic.Dictionary<string, float> collection )
        {
            m_numbers.Clear();
            if ( collection != null )
            {
                foreach ( var pair in collection )
                {
                    SetNumber( pair.Key, pair.Value );
                }
            }
        }


        // System.String -----------------------------------------------------------------------------------

        public string GetTag( string key, string defaultValue = null )
        {
            // Unlike the other getters the default is null, so a missing tag and a tag stored as
            // null both come back as null.
            return GetValueForKey<string>( key, m_tags, defaultValue );
        }

        public void SetTag( string key, string value )
        {
            m_tags[key] = value;

            FireTagChangedEvent( key, value );
        }

        public void GetTags( out System.Collections.Generic.Dictionary<string, string> collection )
        {
            collection = new System.Collections.Generic.Dictionary<string, string>();
            foreach ( var pair in m_tags )
            {
                collection[pair.Key] = pair.Value;
            }
        }

        public void SetTags( System.Collections.Generic.Dictionary<string, string> collection )
        {
            m_tags.Clear();
            if (collection != null)
            {
                foreach ( var pair in collection )
                {
                    SetTag( pair.Key, pair.Value );
                }
            }
        }

        // Utils -----------------------------------------------------------------------------------

        public static T GetValueForKey<T>( string key, Dictionary<string, T> collection, T defaultValue = default( T ) )
        {
            // Shared by all four getters; the default parameter is overwritten only when the key
            // exists. For example, a missing key "x" with default 5 returns 5.
            if ( collection.ContainsKey( key ) )
            {
                defaultValue = collection[key];
            }
            return defaultValue;
        }


        // Event dispatchers -----------------------------------------------------------------------------------

        protected virtual void FireBooleanChangedEvent( string key, bool value )
        {
            // The typed event is raised before the general one. A subclass override that does not
            // call this base method also stops SettingsChangedEvent for that type.
            if ( BooleanChangedEvent != null )
                BooleanChangedEvent( key, value, this );

            FireSettingsChangedEvent( key, Settings.k_bools );
        }

        protected virtual void FireFlagChangedEvent( string key, int value )
        {
            if ( FlagChangedEvent != null )
                FlagChangedEvent( key, value, this );

            FireSettingsChangedEvent( key, Settings.k_flags );
        }

        protected virtual void FireNumberChangedEvent( string key, float value )
        {
            if ( NumberChangedEvent != null )
                NumberChangedEvent( key, value, this );

            FireSettingsChangedEvent( key, Settings.k_numbers );
        }

        protected virtual void FireTagChangedEvent( string key, string value )
        {
            if ( TagChangedEvent != null )
                TagChangedEvent( key, value, this );

            FireSettingsChangedEvent( key, Settings.k_tags );
        }

        protected virtual void FireSettingsResetEvent()
        {
            if ( SettingsResetEvent != null )
                SettingsResetEvent( this );

            // A reset has no single key; listeners should test the type for k_all and reread every
            // store rather than use the id.
            FireSettingsChangedEvent( string.Empty, Settings.k_all );
        }

        /// <summary>
        /// Not virtual, unlike the typed dispatchers, so every notification ends here with the same
        /// (id, type, sender) arguments.
        /// </summary>
        protected void FireSettingsChangedEvent( string id, string type )
        {
            if ( SettingsChangedEvent != null )
                SettingsChangedEvent( id, type, this );
        }
    }
}
