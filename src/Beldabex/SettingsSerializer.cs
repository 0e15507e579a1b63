/*
 * Converts a Settings object to and from JSON text with SimpleJSON. Serialize places the node from
 * CreateSettingsNode under a property named by Root. That node holds four arrays, one per value
 * type, and each array element is an object with a "k" key field and a "v" value field.
 * Deserialize parses the text and checks both the document and its Root property with
 * JsonUtil.IsNodeValid, throwing ArgumentException if either check fails. CreateSettings then
 * rebuilds each store of the caller's Settings through a Create* helper and the matching plural
 * setter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Beldabex;
using Alvotia;
using Alvotia.Parsing;
using SimpleJSON;
using WELRIVEX;

namespace Beldabex
{

    public class SettingsSerializer
    {
        protected enum EntryType
		{
            Undefined = -1,
            Bool = 0,
            Flag,
            Number,
            Tag
        }

        public SettingsSerializer( string root )
        {
            Root = root;
        }

        /// <summary>
        /// Field names used inside the JSON. They differ from Settings.k_bools and the others,
        /// which are only event category strings.
        /// </summary>
        public static readonly string k_key = "k";
        public static readonly string k_value = "v";

        public static readonly string k_bools = "bool";
        public static readonly string k_flags = "flag";
        public static readonly string k_numbers = "num";
        public static readonly string k_tags = "tag";

        /// <summary>
        /// Name of the top-level property; Serialize and Deserialize of one document must use the
        /// same Root.
        /// </summary>
        public string Root { get; set; }

        public virtual string Serialize( Settings settings )
        {
            JSONNode _rootNode = new JSONClass();
            _rootNode[Root] = CreateSettingsNode( settings );

            string _jsonString = _rootNode.ToString();

            return _jsonString;
        }

        public virtual JSONNode CreateSettingsNode( Settings settings )
        {
            JSONNode _node = new JSONClass();

            Dictionary<string, bool> _bools;
            settings.GetBooleans( out _bools );
            _node[k_bools] = CreateValuesNode<bool>( _bools );

            Dictionary<string, int> _flags;
            settings.GetFlags( out _flags );
            _node[k_flags] = CreateValuesNode<int>( _flags );

            Dictionary<string, float> _numbers;
            settings.GetNumbers( out _numbers );
            _node[k_numbers] = CreateValuesNode<float>( _numbers );

            Dictionary<string, string> _tags;
            settings.GetTags( out _tags );
            _node[k_tags] = CreateValuesNode<string>( _tags );

            return _node;
        }

        protected virtual JSONNode CreateValuesNode<T>( Dictionary<string, T> dict )
		{
            JSONArray _arrayNode = new JSONArray();
            foreach ( var pair in dict )
            {
                JSONNode _n = new JSONClass();
                _n[k_key] = pair.Key;
                // Every value is stored as its ToString() text, floats as invariant round-trip
                // text. The Create* readers convert it back with AsBool, AsInt or a float parse.
                _n[k_value] = pair.Value is float ? ( (float)(object)pair.Value ).ToString( "R", CultureInfo.InvariantCulture ) : pair.Value.ToString();

                _arrayNode.Add( _n );
            }
            return _arrayNode;
        }


        public virtual bool Deserialize( string json, ref Settings settings )
        {
            JSONNode parsedJSON = JSON.Parse( json );
            // StackTrace(true).GetFrame(0) is this method's own frame, so the validator receives
            // the current source line number, which is 0 when no debug symbols are available.
            if ( !JsonUtil.IsNodeValid( parsedJSON, new StackTrace( true ).GetFrame( 0 ).GetFileLineNumber() ) )
            {
                throw new System.ArgumentException( "Invalid JSON", "json" );
            }

            JSONNode _rootNode = parsedJSON[Root];
            if ( !JsonUtil.IsNodeValid( _rootNode, new StackTrace( true ).GetFrame( 0 ).GetFileLineNumber() ) )
            {
                throw new System.ArgumentException( "Invalid JSON at \"" + Root + "\"", "json" );
            }

            // Only the Root property is read; any other top-level properties are ignored.
            return CreateSettings( _rootNode, ref settings );
        }

        public virtual bool CreateSettings( JSONNode node, ref Settings settings )
        {
            // Returns false only for a null node. The Settings argument is passed by ref, but the
            // same object is updated in place.
            bool _result = false;
            if ( node != null )
            {
                // Each category is replaced wholesale: a missing or empty array yields a null
                // dictionary, and the plural setter then just empties that store. Restored entries
                // fire change events category by category, booleans first.
                settings.SetBooleans( CreateBools( node[k_bools] ) );
                settings.SetFlags( CreateFlags( node[k_flags] ) );
                settings.SetNumbers( CreateNumbers( node[k_numbers] ) );
                settings.SetTags( CreateTags( node[k_tags] ) );

                _result = true;
            }

            return _result;
        }

        protected virtual Dictionary<string, bool> CreateBools( JSONNode node )
		{
            Dictionary<string, bool> _result = null;
            if ( node != null )
            {
                JSONArray arrayNodes = node.AsArray;

                // An empty array returns null rather than an empty dictionary, and the plural
                // setters accept that.
                if ( arrayNodes != null && arrayNodes.Count > 0 )
                {
                    int _count = arrayNodes.Count;
                    _result = new Dictionary<string, bool>( _count );
                    for ( int i = 0; i < _count; i++ )
                    {
                        JSONNode _j = arrayNodes[i];
                        // Entries lacking either field are skipped; a repeated key keeps the last
                        // value in array order.
                        if ( _j[k_key] != null && _j[k_value] != null )
                        {
                            _result[_j[k_key]] = _j[k_value].AsBool;
                        }
                    }
                }
            }
            return _result;
		}

        protected virtual Dictionary<string, int> CreateFlags( JSONNode node )
        {
            Dictionary<string, int> _result = null;
            if ( node != null )
            {
                JSONArray arrayNodes = node.AsArray;

                if ( arrayNodes != null && arrayNodes.Count > 0 )
                {
                    int _count = arrayNodes.Count;
                    _result = new Dictionary<string, int>( _count );
                    for ( int i = 0; i < _count; i++ )
                    {
                        JSONNode _j = arrayNodes[i];
                        if ( _j[k_key] != null && _j[k_value] != null )
                        {
                            _result[_j[k_key]] = _j[k_value].AsInt;
                        }
                    }
                }
            }
            return _result;
        }

        protected virtual Dictionary<string, float> CreateNumbers( JSONNode node )
		{
            Dictionary<string, float> _result = null;
            if (node != null)
            {
                JSONArray arrayNodes = node.AsArray;

                if ( arrayNodes != null && arrayNodes.Count > 0 )
                {
                    int _count = arrayNodes.Count;
                    _result = new Dictionary<string, float>( _count );
                    for ( int i = 0; i < _count; i++ )
                    {
                        JSONNode _j = arrayNodes[i];
                        if ( _j[k_key] != null && _j[k_value] != null )
                        {
                            float _v;
                            // The invariant-culture parse runs first, so a value written with "R",
                            // such as "0.1", restores exactly; text that does not parse falls back
                            // to SimpleJSON's AsFloat.
                            _result[_j[k_key]] = float.TryParse( _j[k_value].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out _v ) ? _v : _j[k_value].AsFloat;
                        }
                    }
                }
            }
            return _result;
        }

        protected virtual Dictionary<string, string> CreateTags( JSONNode node )
        {
            Dictionary<string, string> _result = null;
            if ( node != null )
            {
                JSONArray arrayNodes = node.AsArray;

                if ( arrayNodes != null && arrayNodes.Count > 0 )
                {
                    int _count = arrayNodes.Count;
                    _result = new Dictionary<string, string>( _count );
                    for ( int i = 0; i < _count; i++ )
                    {
                        JSONNode _j = arrayNodes[i];
                        if ( _j[k_key] != null && _j[k_value] != null )
                        {
                            // The JSONNode converts implicitly to its string value.
                            _result[_j[k_key]] = _j[k_value];
                        }
                    }
                }
            }
            return _result;
        }
    }

}
