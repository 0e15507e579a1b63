/*
 * Static hub of an in-game debug console: it stores log entries, dispatches typed console commands
 * and maps system names to colours. Each private Log overload adds a LogInfo to a circular buffer
 * of fixed capacity and passes the newest entry to the optional custom message handler. It then
 * refreshes output through the custom display or, if none is registered, echoes the entry to the
 * Unity console. CommandHandler and CommandHelp find UnfuddleCommand subclasses in the executing
 * assembly by reflection and match typed names to class names. Unity's own log messages can be
 * captured into the same buffer, and a flag keeps the console echo from looping back in.
 */
using UnityEngine;
using Jalnodor.UnfuddleSystem.Helpers;
using Jalnodor.UnfuddleSystem.Commands;
using System.Collections.Generic;
using Jalnodor.UnfuddleSystem.SearchFilter;
using System;
using System.Diagnostics;
using System.Linq;

namespace Jalnodor.UnfuddleSystem
{
    public static class Unfuddle
	{
		/// <summary>
		/// Top-level system names; MapSystemMessages maps each one to its three subsystems. Because
		/// this nested class is named System, the code below reaches the System namespace through
		/// global::System.
		/// </summary>
		public static class System
		{
			public static readonly string SYSTEM1 = "Sys1";
			public static readonly string SYSTEM2 = "Sys2";
		}

		/// <summary>
		/// Subsystem tags passed as the systemName argument; each one has a colour in
		/// _systemToColorCode.
		/// </summary>
		public static class SubSystem
		{
			public static readonly string SYSTEM1SUB1 = "Sys1Sub1";
			public static readonly string SYSTEM1SUB2 = "Sys1Sub2";
			public static readonly string SYSTEM1SUB3 = "Sys1Sub3";

			public static readonly string SYSTEM2SUB1 = "Sys2Sub1";
			public static readonly string SYSTEM2SUB2 = "Sys2Sub2";
			public static readonly string SYSTEM2SUB3 = "Sys2Sub3";
		}


        private static readonly int BUFFER_SIZE = 500;
		private static CircularBuffer<LogInfo> _rawMessageBuffer = new CircularBuffer<LogInfo>(BUFFER_SIZE);
        /// <summary>
        /// Holds one TypeIdentifierHandler for each runtime type of logging object, created the
        /// first time an object of that type logs.
        /// </summary>
        private static Dictionary<Type, TypeIdentifierHandler> _typeToRefHandler = new Dictionary<Type, TypeIdentifierHandler>();
        /// <summary>
        /// Log reads the newest entry at index Length - 1, so this value is also the index just
        /// past the newest entry.
        /// </summary>
        public static int MessageBufferSize { get { return _rawMessageBuffer.Length; } }
        public static LogInfo GetMessage(int index) { return _rawMessageBuffer[index]; }
        /// <summary>
        /// The runtime type of the object selects or creates its handler, which gives a
        /// TypeIdentifier for this object. That identifier is stored with the entry so filters can
        /// match by type. A null obj throws at GetType.
        /// </summary>
        private static void Log(object obj, string msg, MessageFilter id = MessageFilter.LOG, string systemName = "")
        {
            Type objType = obj.GetType();
            if (!_typeToRefHandler.ContainsKey(objType))
            {
                _typeToRefHandler.Add(objType, new TypeIdentifierHandler());
            }
            TypeIdentifier objTypeID = _typeToRefHandler[objType].ObtainReferenceID(obj);
            GenerateLogInfo(msg, id, systemName, objTypeID);
            // The custom handler gets the entry just added, read back at Length - 1, before the
            // display refreshes.
            if (CustomMessageHandling != null)
            {
                CustomMessageHandling(_rawMessageBuffer[_rawMessageBuffer.Length - 1]);
            }
            UpdateOutputVisuals();
        }
        /// <summary>
        /// Overload for messages without a source object; the entry gets no TypeIdentifier, so type
        /// filters let it through.
        /// </summary>
        private static void Log(string msg, MessageFilter id = MessageFilter.LOG, string systemName = "")
        {
            GenerateLogInfo(msg, id, systemName);
            if (CustomMessageHandling != null)
            {
                CustomMessageHandling(_rawMessageBuffer[_rawMessageBuffer.Length - 1]);
            }
            UpdateOutputVisuals();
        }
        /// <summary>
        /// Calls to these Conditional methods are removed at compile time, arguments included,
        /// unless EnableDebugLog is defined where the call is compiled. LogNote uses the default
        /// LOG kind.
        /// </summary>
        [Conditional("EnableDebugLog")]
        public static void LogNote(string message, string systemName = "")                 { Log(message, systemName: systemName); }
        [Conditional("EnableDebugLog")]
        public static void LogError(string message, string systemName = "")                { Log(message, MessageFilter.ERROR, systemName); }
        [Conditional("EnableDebugLog")]
        public static void LogWarning(string message, string systemName = "")              { Log(message, MessageFilter.WARNING, systemName); }
        [Conditional("EnableDebugLog")]
        public static void LogSuccess(string message, string systemName = "")              { Log(message, MessageFilter.SUCCESS, systemName); }
        [Conditional("EnableDebugLog")]
        public static void LogSpecial(string message, string systemName = "")              { Log(message, MessageFilter.SPECIAL, systemName); }
        /// <summary>
        /// Every log entry enters the buffer here.
        /// </summary>
        private static void GenerateLogInfo(string msg, MessageFilter id, string systemName = "", TypeIdentifier objTypeID = null) { _rawMessageBuffer.Add(new LogInfo(msg, id, systemName, objTypeID)); }

        /// <summary>
        /// A registered display replaces the Unity console echo entirely. It runs once for each new
        /// entry and takes no arguments, so it has to read the buffer itself.
        /// </summary>
        private static void UpdateOutputVisuals()
        {
            if (CustomOutputDisplay != null)
            {
                CustomOutputDisplay();
            }
            else
            {
                DefaultOutputVisualLog();
            }
        }

        public delegate void MessageFormattingDelegate(LogInfo logInfo);
        public delegate void OutputVisualDisplayDelegate();
        /// <summary>
        /// These are public fields, so they can also be set or cleared directly; the Register
        /// methods replace any earlier handler instead of adding to it.
        /// </summary>
        public static MessageFormattingDelegate CustomMessageHandling;
        public static OutputVisualDisplayDelegate CustomOutputDisplay;
        public static void RegisterCustomMessageHandler(MessageFormattingDelegate messageFormatter)     { CustomMessageHandling = messageFormatter; }
        public static void RegisterCustomVisualOutputHandler(OutputVisualDisplayDelegate outputHandler) { CustomOutputDisplay = outputHandler; }


        /// <summary>
        /// Commands kept referenced after their Execute returns.
        /// </summary>
        private static List<UnfuddleCommand> _retainedCommands = new List<UnfuddleCommand>();
        /// <summary>
        /// Passed to each command as its retain callback; retaining the same command twice still
        /// keeps only one entry.
        /// </summary>
        private static void RetainCommand(UnfuddleCommand debugCommand)
        {
            if (!_retainedCommands.Contains(debugCommand))
            {
                _retainedCommands.Add(debugCommand);
            }
        }

        private static void ReleaseCommand(UnfuddleCommand debugCommand)
        {
            if (_retainedCommands.Contains(debugCommand))
            {
                _retainedCommands.Remove(debugCommand);
            }
        }

        /// <summary>
        /// These three are built lazily by FindAllCommands: the sorted class names, a lookup from
        /// class name to type, and the text of the help listing.
        /// </summary>
        private static List<string>             _allCommandNames;
        private static Dictionary<string, Type> _allCommands;
        private static string                   _allCommandNamesHelpInfo;
        
        /// <summary>
        /// Turns typed input into a class name: it lowercases the input, splits on spaces,
        /// capitalises each word and appends "Command". "delete object" gives "DeleteObjectCommand"
        /// and "OBJ" gives "ObjCommand". Class names with several words must be typed with spaces,
        /// so "test unfuddler" reaches TestUnfuddlerCommand.
        /// </summary>
        private static string CommandInputStringToClassName(string cmdStr)
        {
            string lowerCaseCmdStr = cmdStr.ToLower();
            string[] splitStrs = lowerCaseCmdStr.Split(new char[] { ' ' }, global::System.StringSplitOptions.RemoveEmptyEntries);
            
            string cmdClassStr = string.Empty;
            for (int i = 0; i < splitStrs.Length; ++i)
            {
                string currWord = splitStrs[i];
                cmdClassStr += char.ToUpper(currWord[0]) + currWord.Substring(1);
            }
            return cmdClassStr + "Command";
        }

        /// <summary>
        /// The input form is name.arguments; "Obj.Canvas all" runs ObjCommand with the arguments
        /// ["Canvas", "all"], and text without a dot runs the command with no arguments.
        /// </summary>
        public static void CommandHandler(string commandInfo)
        {
            // Must come before the lookup, because it builds the command tables on first use.
            FindAllCommands();

            string[] dotSplitCmdInfo = UnfuddleHelpers.SplitOnFirstDot(commandInfo);
            if (dotSplitCmdInfo.Length == 0) // this shouldn't ever happen
            {
                Log("Invalid debug command entered.", MessageFilter.SPECIAL);
                return;
            }
            
            string commandTypeStr = CommandInputStringToClassName(dotSplitCmdInfo[0]);
            Type commandType = null;
            if (_allCommands.ContainsKey(commandTypeStr))
            {
                commandType = _allCommands[commandTypeStr];
            }
            else
            {
                // Reports the derived class name rather than the typed text, so the typo "ech"
                // shows as EchCommand.
                Log(string.Format("<b>{0} is not a valid command.</b>", commandTypeStr), MessageFilter.SPECIAL);
                return;
            }
            
            string commandArgsStr = string.Empty;
            if (dotSplitCmdInfo.Length > 1) // command args exist
            {
                commandArgsStr = dotSplitCmdInfo[1];
            }

            UnfuddleCommand cmd = null;
            try
            {
                // Needs a public parameterless constructor. A failure is swallowed, and so is a
                // type that is not a command, because the as-cast returns null; either way cmd
                // stays null and the error below is logged.
                cmd = global::System.Activator.CreateInstance(commandType) as UnfuddleCommand; // create instance of the command
            }
            catch (Exception e) { } // an error occurred during instantiation of the command
            
            if (cmd != null)
            {
                // The delegates are set before Execute so that a command can call Retain while it
                // runs.
                cmd.SetRetentionDelegates(RetainCommand, ReleaseCommand); // allow the command to retain or release itself for continued execution
                // The command's own ParseArgs turns the text after the first dot into arguments;
                // any later dots stay in that text.
                string[] commandArgs = cmd.ParseArgs(commandArgsStr);
                cmd.Execute(commandArgs);
            }
            else
            {
                Log(string.Format("<b>{0} command encountered an error while attempting to create and invoke the command.</b>", commandTypeStr), MessageFilter.SPECIAL);
            }
        }

        /// <summary>
        /// An empty name logs the full list of commands. Otherwise the named command is created
        /// only to read its HelpInfo and is never executed.
        /// </summary>
        public static void CommandHelp(string commandName = "")
        {
            FindAllCommands();
            if (string.IsNullOrEmpty(commandName)) // generate list of available commands
            {
                // LogSpecial is Conditional, so this listing appears only where EnableDebugLog is
                // defined, while the other messages in this method go straight through the private
                // Log.
                LogSpecial(_allCommandNamesHelpInfo);
                return;
            }
            string commandTypeStr = CommandInputStringToClassName(commandName);
            Type commandType = null;
            if (_allCommands.ContainsKey(commandTypeStr))
            {
                commandType = _allCommands[commandTypeStr];
            }
            else
            {
                Log(string.Format("<b> No help info available! {0} is not a valid command.</b>", commandName), MessageFilter.SPECIAL);
                return;
            }

            UnfuddleCommand cmd = null;
            try
            {
                cmd = global::System.Activator.CreateInstance(commandType) as UnfuddleCommand; // create instance of the command
            }
            catch (Exception e) { } // an error occurred during instantiation of the command

            if (cmd != null)
            {
                Log(string.Format("{0}: {1}", commandTypeStr, cmd.HelpInfo()), MessageFilter.SPECIAL);
            }
            else
            {
                Log(string.Format("<b>{0} command encountered an error while attempting to extract it's help information!</b>", commandName), MessageFilter.SPECIAL);
            }
        }

        /// <summary>
        /// Builds the tables once; later calls return at once because both tables exist. It
        /// collects every type in the executing assembly that is assignable to UnfuddleCommand,
        /// apart from UnfuddleCommand itself. Two command classes with the same name in different
        /// namespaces would make Add throw.
        /// </summary>
        private static void FindAllCommands()
        {
            if (_allCommandNames != null && _allCommands != null) { return; }
            _allCommandNamesHelpInfo = "-- List Of Commands --";
            _allCommandNames = new List<string>();
            _allCommands = new Dictionary<string, Type>();
            global::System.Reflection.Assembly assembly = global::System.Reflection.Assembly.GetExecutingAssembly();
            Type commandBaseType = typeof(UnfuddleCommand);
            Type[] types = assembly.GetTypes();
            for (int i = 0; i < types.Length; ++i)
            {
                if (types[i] != commandBaseType && commandBaseType.IsAssignableFrom(types[i]))
                {
                    _allCommandNames.Add(types[i].Name);
                    _allCommands.Add(types[i].Name, types[i]);
                }
            }

            // Sorting first keeps the help listing in alphabetical order.
            _allCommandNames.Sort();
            string cmdName = string.Empty;
            for (int i = 0; i < _allCommandNames.Count; ++i)
            {
                cmdName = string.Empty;
                // Inserts a space before each capital letter after the first character.
                // "DeleteObjectCommand" becomes "Delete Object Command", and the suffix is then
                // cut to give "Delete Object", the same form that CommandInputStringToClassName
                // accepts.
                for (int j = 0; j < _allCommandNames[i].Length; ++j)
                {
                    if (char.IsUpper(_allCommandNames[i][j]) && cmdName.Length > 0)
                    {
                        cmdName += " " + _allCommandNames[i][j];
                    }
                    else
                    {
                        cmdName += _allCommandNames[i][j];
                    }
                }

                // Names that do not end in the word Command are left out of the listing.
                if (cmdName.EndsWith(" Command"))
                {
                    cmdName = cmdName.Substring(0, cmdName.Length - " Command".Length);
                    // The listing starts with the header set above, so this check always adds a
                    // newline and each name gets its own line.
                    if (_allCommandNamesHelpInfo != string.Empty)
                    {
                        _allCommandNamesHelpInfo += "\n";
                    }
                    _allCommandNamesHelpInfo += cmdName;
                }
                else
                {
                    // error - not a valid command
                }
            }

            _allCommandNamesHelpInfo += "\n-- Enter 'Help.(command name)' for more information on a specific command.";
        }
        
        /// <summary>
        /// These object overloads tag the entry with the caller's type and identity;
        /// UnfuddleExtensions forwards its calls to them.
        /// </summary>
        [Conditional("EnableDebugLog")]
        public static void LogNote(object obj, string message, string systemName = "") { Log(obj, message, systemName: systemName); }
        [Conditional("EnableDebugLog")]
        public static void LogError(object obj, string message, string systemName = "") { Log(obj, message, MessageFilter.ERROR, systemName); }
        [Conditional("EnableDebugLog")]
        public static void LogWarning(object obj, string message, string systemName = "") { Log(obj, message, MessageFilter.WARNING, systemName); }
        [Conditional("EnableDebugLog")]
        public static void LogSuccess(object obj, string message, string systemName = "") { Log(obj, message, MessageFilter.SUCCESS, systemName); }

        


        /// <summary>
        /// Both maps ignore case, so "sys1sub1" finds the same colour as "Sys1Sub1".
        /// </summary>
        private static Dictionary<string, string[]> _systemToSubSystems = new Dictionary<string, string[]>(StringComparer.InvariantCultureIgnoreCase);
        private static Dictionary<string, string> _systemToColorCode = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// The maps are filled lazily on the first colour or subsystem lookup.
        /// </summary>
        private static bool _areSystemsMapped = false;
        /// <summary>
        /// Running this a second time would throw on duplicate keys; the _areSystemsMapped checks
        /// in the getters prevent that.
        /// </summary>
        private static void MapSystemMessages()
        {
            _systemToColorCode.Add(Unfuddle.SubSystem.SYSTEM1SUB1, "FF00FF");
            _systemToColorCode.Add(Unfuddle.SubSystem.SYSTEM1SUB2, "FF4DFF");
            _systemToColorCode.Add(Unfuddle.SubSystem.SYSTEM1SUB3, "FF99FF");
            _systemToColorCode.Add(Unfuddle.SubSystem.SYSTEM2SUB1, "CCFF33");
            _systemToColorCode.Add(Unfuddle.SubSystem.SYSTEM2SUB2, "DBFF70");
            _systemToColorCode.Add(Unfuddle.SubSystem.SYSTEM2SUB3, "EBFFAD");
            
            _systemToSubSystems.Add(Unfuddle.System.SYSTEM1, new string[] { Unfuddle.SubSystem.SYSTEM1SUB1, Unfuddle.SubSystem.SYSTEM1SUB2, Unfuddle.SubSystem.SYSTEM1SUB3 });
            _systemToSubSystems.Add(Unfuddle.System.SYSTEM2, new string[] { Unfuddle.SubSystem.SYSTEM2SUB1, Unfuddle.SubSystem.SYSTEM2SUB2, Unfuddle.SubSystem.SYSTEM2SUB3 });
            _areSystemsMapped = true;
        }
        /// <summary>
        /// Returns an RGBA hex string for rich text; for example, Sys1Sub1 gives "#FF00FFFF".
        /// Unknown names, including top-level names such as Sys1, give opaque white.
        /// </summary>
        public static string GetSystemColorCode(string systemName)
        {
            if (!_areSystemsMapped) { MapSystemMessages(); }
            if (_systemToColorCode.ContainsKey(systemName))
            {
                return string.Format("#{0}FF", _systemToColorCode[systemName]);
            }
            return "#FFFFFFFF";
        }
        /// <summary>
        /// Returns the stored array itself, so a caller that changes it changes the map; unknown
        /// names give null.
        /// </summary>
        public static string[] GetRelatedSubSystems(string systemName)
        {
            if (!_areSystemsMapped) { MapSystemMessages(); }
            if (_systemToSubSystems.ContainsKey(systemName))
            {
                return _systemToSubSystems[systemName];
            }
            return null;
        }



        /// <summary>
        /// The prefab must exist under a Resources folder with exactly this name.
        /// </summary>
        [Conditional("EnableDebugLog")]
        public static void InitLandscape()
        {
            UnityEngine.Object.Instantiate(Resources.Load("ConsoleLandscapeView"));
        }

        [Conditional("EnableDebugLog")]
        public static void InitPortrait()
        {
            UnityEngine.Object.Instantiate(Resources.Load("ConsolePortraitView"));
        }




        /// <summary>
        /// _isWritingToUnityConsole is true only while DefaultOutputVisualLog writes to the Unity
        /// console, and _isAlreadyWarned limits the fallback notice to one showing.
        /// </summary>
        private static bool _isUnityLoggingRegistered = false;
        private static bool _isAlreadyWarned = false;
        private static bool _isWritingToUnityConsole = false;

        /// <summary>
        /// The flag ensures the handler is subscribed at most once; Deregister clears the flag so
        /// that it can be subscribed again later.
        /// </summary>
        public static void RegisterUnityLogging()
        {
            if (!_isUnityLoggingRegistered)
            {
                UnityEngine.Application.logMessageReceived += HandleUnityLog;
                _isUnityLoggingRegistered = true;
            }
        }

        public static void DeregisterUnityLogging()
        {
            if (_isUnityLoggingRegistered)
            {
                UnityEngine.Application.logMessageReceived -= HandleUnityLog;
                _isUnityLoggingRegistered = false;
            }
        }
        
        /// <summary>
        /// Maps Unity log types to message kinds: Error, Exception and Assert become ERROR, Warning
        /// becomes WARNING, and Log and any other type stay LOG.
        /// </summary>
        public static void HandleUnityLog(string msg, string stackTrace, LogType type)
        {
            // Without this check, each echoed message would come back here, be logged again and be
            // echoed again, endlessly.
            if (_isWritingToUnityConsole) { return; }
            MessageFilter msgType = MessageFilter.LOG;
            switch (type)
            {
                case LogType.Error:
                case LogType.Exception:
                case LogType.Assert:
                    msgType = MessageFilter.ERROR;
                    break;
                case LogType.Warning:
                    msgType = MessageFilter.WARNING;
                    break;
                case LogType.Log:
                    msgType = MessageFilter.LOG;
                    break;
            }

            if (msgType == MessageFilter.ERROR)
            {
                // For errors, the stack trace is stored in front of the message text.
                Log(stackTrace + msg, MessageFilter.ERROR);
            }
            else
            {
                Log(msg, msgType);
            }
        }


        /// <summary>
        /// When no custom display is registered this writes to the Unity console. HandleUnityLog
        /// ignores these writes so they are not fed back into the buffer.
        /// </summary>
        private static void DefaultOutputVisualLog()
        {
            // Reads the newest entry, which is the one Log has just added.
            LogInfo latestMsg = _rawMessageBuffer[Unfuddle.MessageBufferSize - 1];
            _isWritingToUnityConsole = true;
            if (!_isAlreadyWarned)
            {
                _isAlreadyWarned = true;
                // The one-time notice is also written while the flag is set, so it is not captured
                // either.
                UnityEngine.Debug.LogWarning("In-Game debug console not available. Using the Unity console instead.");
            }
            // SUCCESS, SPECIAL and LOG entries all print as plain Unity log messages.
            switch (latestMsg.filterID)
            {
                case MessageFilter.ERROR   : { UnityEngine.Debug.LogError(latestMsg.message); break; }
                case MessageFilter.WARNING : { UnityEngine.Debug.LogWarning(latestMsg.message); break; }
                default                    : { UnityEngine.Debug.Log(latestMsg.message); break; }
            }
            _isWritingToUnityConsole = false;
        }
	}
}
