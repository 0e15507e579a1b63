using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Jalnodor.UnfuddleSystem.Helpers;

using Jalnodor.UnfuddleSystem.SearchFilter;

namespace Jalnodor.UnfuddleSystem.Console
{
        /// <summary>
        /// Debug console view over the Unfuddle log. Tab 0 always shows the main buffer; tabs 1 to
        /// 3 each hold one search, and the active buffer decides what is drawn.
        /// </summary>
        public class UnfuddleUnityConsole: MonoBehaviour
        {
            #region Search Commands
            private const string CMD_SEARCH ="find";
            private const string CMD_SEARCH_CLEAR_ALL = "clear all";
            private const string CMD_SEARCH_CLEAR = "clear";
            private const string CMD_EMAIL_DUMP = "email dump";
            private const string CMD_EMAIL_ERRORS = "email errors";
            private const string CMD_HELP = "help";
            private const string SEARCH_TYPE = "type";
            private const string SEARCH_TEXT = "text";
            private const string SEARCH_SYSTEM = "sys";
            private const string SEARCH_ID = "msgid";
            private const char DELIMITER = '.';
            private const char SEARCH_LEFT_BRACKET = '(';
            private const char COMMA = ',';
            #endregion



            [SerializeField] private GameObject mainPanel; 
            [SerializeField] private Scrollbar  scrollBar; 
            [SerializeField] private GameObject scrollBarObject;
            [SerializeField] private Text       textOutput;
            [SerializeField] private GameObject textOutputObject;
            [SerializeField] private InputField inputField;
            [SerializeField] private Button[] tabButtons;
            [SerializeField] private Text[] tabTexts;
            /// <summary>
            /// Also sets how far the scroll bar can move: with N buffered lines it scrolls over N
            /// minus this many top positions.
            /// </summary>
            [SerializeField] private int _numViewableLines = 10;             // The amount of lines that the output can display.
            private bool _isTextOutputEnabled = true;

            private bool isDisplayed = false;                                // Whether or not the console is visible

            #region Buffer
            private const int MAIN_BUFFER_SIZE = 2000;
            private const int FILTER_BUFFER_SIZE = 1000;
            private const int TOTAL_TABS = 4;
            private const int MAIN_TAB_INDEX = 0;

            private UnfuddleUnityConsoleBuffer[] _customBuffers;
           
            private UnfuddleUnityConsoleBuffer _mainBuffer;
            private UnfuddleUnityConsoleBuffer _activeBuffer;                // The buffer that is currently serving the console's output text
            #endregion




            #region Unity Events

            public void Start()
            {
                gameObject.transform.localScale = Vector3.one;
                GameObject.DontDestroyOnLoad(this);
            }


            #endregion



            
            public  void OnEnable()
            {
                // Buffers must exist before the handlers are registered, because the visual
                // handler called below reads _activeBuffer straight away.
                InitBuffers();

                if (_isTextOutputEnabled == false)
                {
                    Unfuddle.RegisterCustomVisualOutputHandler(null);

                }
                else
                {

                    Unfuddle.RegisterCustomMessageHandler(UnityCustomMessageHandler);
                    Unfuddle.RegisterCustomVisualOutputHandler(UnityCustomOutputVisualHandler);

                    // Draws once at once so the view is filled before the next log line arrives.
                    Unfuddle.RegisterUnityLogging();

                    UnityCustomOutputVisualHandler();
                }
            }
            public void OnDisable()
            {
                if (_isTextOutputEnabled == true)
                {
                    Unfuddle.RegisterCustomMessageHandler(null);
                    Unfuddle.RegisterCustomVisualOutputHandler(null);

                    Unfuddle.DeregisterUnityLogging();
                }
            }


            private void InitBuffers()
            {
                if (_customBuffers != null)
                {
                    return;
                }
                // Wrap settings are taken from the output rect, so every buffer splits long
                // messages into lines that fit that width.
                TextGenerationSettings textGenSettings = textOutput.GetGenerationSettings(textOutput.rectTransform.rect.size);

                _customBuffers = new UnfuddleUnityConsoleBuffer[TOTAL_TABS];
                // The main buffer keeps MAIN_BUFFER_SIZE wrapped lines and each search tab keeps
                // FILTER_BUFFER_SIZE; older lines drop out of the circular buffer.
                _customBuffers[MAIN_TAB_INDEX] = new UnfuddleUnityConsoleBuffer(MAIN_BUFFER_SIZE, "Main", new CustomSearchFilter(), textGenSettings);


                for (int i = 1; i < _customBuffers.Length; ++i)
                {
                    _customBuffers[i] = new UnfuddleUnityConsoleBuffer(FILTER_BUFFER_SIZE, (i).ToString(), new CustomSearchFilter(), textGenSettings);
                }

                _activeBuffer = _customBuffers[MAIN_TAB_INDEX];
                _mainBuffer   = _customBuffers[MAIN_TAB_INDEX];
                UpdateTabVisuals(MAIN_TAB_INDEX);
            }
           
            /// <summary>
            /// This is the intermediate step for updating the necessary data that can then be displayed in the Output display.
            /// </summary>
            /// <param name="logInfo">Log info.</param>
            public void UnityCustomMessageHandler(LogInfo logInfo)
            {
                
                // Every message always goes to the main buffer so that a full dump can be made
                // whichever tab is shown.
                _mainBuffer.ProcessLine(logInfo);
                // Process all content and place them into the main buffer.
                // The reasoning is that we want to have all data in the main buffer in case nothing is displayed in the 
                // output console, to allow for a full detailed print of all data.
            
                if (_mainBuffer != _activeBuffer)
                {
                    // We need to also process the message for the search filtered console in the event this changes.
                    _activeBuffer.searchFilter.RegisterSearchOutput(SearchResults);
                    // Output from the search filter comes back as SPECIAL lines. Those are passed
                    // in unfiltered, so the filter never drops its own results.
                    _activeBuffer.ProcessLine(logInfo, logInfo.filterID != MessageFilter.SPECIAL);
                    // The search output is hooked only for this call, so filter output during
                    // other calls never lands in a buffer.
                    _activeBuffer.searchFilter.RegisterSearchOutput(null);
                }
            }

            public void UnityCustomOutputVisualHandler()
            {
                UpdateScrollBarSize();
                UpdateOutputText();


            }

            #region Text Output Display Methods
            /// <summary>
            /// Updates the size of the scroll bar according to the size of the buffer
            /// in order to know how many lines we will be able to view.
            /// </summary>
            public void UpdateScrollBarSize()
            {
                // Update the slider bar so that we know how many lines are viewable and allow the
                // scroll bar to simulate the size of those lines.
                float newSize = 1.0f;

                if (_activeBuffer.buffer.Length > _numViewableLines)
                {
                    // Example: 110 lines with 10 viewable gives a handle size of 1/100. The branch
                    // keeps the divisor positive.
                    newSize = 1.0f / GetSliderLength();
                }

                scrollBar.size = newSize;
            }

            private int GetSliderLength()
            {
                return _activeBuffer.buffer.Length - _numViewableLines;
            }
            /// <summary>
            /// Updates the text output visuals with the contents
            /// in the buffer.
            /// </summary>
            public void UpdateOutputText()
            {
                // With current scroll bar value, we can determine the topIndex of the 
                // buffer we want to use to query a certain amount of buffer elements
                // from the buffer.
                int topIndex = (int) ((1.0f - scrollBar.value) * GetSliderLength());
                // Scroll value 1 is the top of the bar and shows index 0. When the buffer is
                // shorter than the view, topIndex goes negative and GetContent clamps it to 0.
                textOutput.text = _activeBuffer.GetContent(topIndex, _numViewableLines);
            }
            #endregion

            #region Tab Buffer Selection

            #region Tab Controls
            /// <summary>
            /// This function will aggregate all of the error messages and place them into 
            /// an email to be send for early error logging purposes.
            /// </summary>
            private void EmailErrors()
            {
                string email = "qa-team@studio.example";
                // EscapeURL writes spaces as '+', but mail clients read mailto fields with %20, so
                // '+' is swapped out.
                string subject = WWW.EscapeURL("Error Log Dump").Replace("+", "%20");
                // Only the active tab is dumped, so on a search tab the mail holds only the
                // filtered lines.
                string body = WWW.EscapeURL(_activeBuffer.DumpErrorMessages()).Replace("+", "%20");

                Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", email, subject, body));
            }

            /// <summary>
            /// This function will aggregate all of the debug messages and place it into an email
            /// to be sent for early error logging purposes.
            /// </summary>
            private void EmailDump()
            {

                string email = "qa-team@studio.example";
                string subject = WWW.EscapeURL("Debug Log Dump").Replace("+", "%20");
                string body = WWW.EscapeURL(_activeBuffer.DumpMessage()).Replace("+", "%20");

                Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", email, subject, body));

            }


            /// <summary>
            /// Handles the search tab-type commands only.
            /// </summary>
            public void SearchHandler(string rawSearchInfo)
            {
                // We allow multiple searches to be done at the same time, so we must be able to parse search commands
                // by "search1(args).search2(args). ... .searchN(args)

                char[] seperator = {DELIMITER};
                // Example: "type(Foo).text(bar, baz)" splits into "type(Foo)" and "text(bar,
                // baz)". A '.' inside the arguments breaks the whole search.
                string[] searchCommands = rawSearchInfo.Split(seperator,
                    StringSplitOptions.RemoveEmptyEntries);

                List<string> searchTypes = new List<string>();
                List<string> searchArgs = new List<string>();

                if (searchCommands.Length == 0)
                {
                    return;
                }

                // For each search command, we will parse out the arguments, if there are any.
                for (int i = 0; i < searchCommands.Length; ++i)
                {
                    char[] seperator2 = { SEARCH_LEFT_BRACKET };
                    string[] searchInfo = searchCommands[i].Split(seperator2,
                        StringSplitOptions.RemoveEmptyEntries);

                    // We expect a command such as the following:
                    // command(args)
                    //
                    // Therefore, we expect search info to have the type and commands, respectively
                    if (searchInfo.Length == 2)
                    {
                        if (IsValidSearchArgument(searchInfo[0]) == true)
                        {
                            int index = searchInfo[1].IndexOf(')');

                            // ')' must be the last character, so text after the bracket is
                            // rejected. Empty arguments "()" split to one piece and are rejected
                            // too.
                            if (index != -1 && index == (searchInfo[1].Length - 1))
                            {
                                searchTypes.Add(searchInfo[0].ToLower());
                                searchArgs.Add(searchInfo[1].Substring(0, index));
                            }

                            else
                            {
                                return;
                            }

                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }

                }

                int newBufferIndex = -1;
                // Search Command Confirmed, time to move from the main buffer to the search results buffer
                if (_mainBuffer == _activeBuffer)
                {
                    for (int i = 1; i < _customBuffers.Length; ++i)
                    {
                        if (_customBuffers[i].isSearchInUse == false)
                        {
                            newBufferIndex = i;
                            break;
                        }
                    }

                    if (newBufferIndex != -1)
                    {
                        _activeBuffer = _customBuffers[newBufferIndex];
                    }
                    else
                    {
                        return;
                    }

                    
                }

                // A new search replaces earlier filters and does not add to them.
                _activeBuffer.ClearFilters();

                string name = string.Empty;
                for (int si = 0; si < searchTypes.Count; ++si)
                {
                    switch (searchTypes[si])
                    {
                        case SEARCH_TYPE:
                            _activeBuffer.AddTypeFilter(ParseStringFilter(searchArgs[si]));
                            break;
                        case SEARCH_TEXT:
                            // Text and system arguments are lowercased, but type arguments keep
                            // their case.
                            _activeBuffer.AddKeywordFilter(ParseStringFilter(searchArgs[si].ToLower()));
                            break;
                        case SEARCH_SYSTEM:
                            _activeBuffer.AddSystemFilter(ParseStringFilter(searchArgs[si].ToLower()));
                            break;
                        case SEARCH_ID:
                            _activeBuffer.AddMessageFilter(ParseMessageFilter(searchArgs[si].ToLower()));
                            break;
                    }
                    if (string.IsNullOrEmpty(name))
                    {
                        name = string.Format("{0}={1}", searchTypes[si], searchArgs[si]);
                    }
                    else
                    {
                        name = string.Format("{0}/{1}={2}", name, searchTypes[si], searchArgs[si]);
                    }
                    // The tab label builds up as "type=a/text=b" across the parts.
                    if (string.IsNullOrEmpty(name) == false)
                    {
                        _activeBuffer.name = name;
                    }
                }

                UpdateTabVisuals(_activeBuffer);
                // The tab is rebuilt from Unfuddle's own message history, not from the main
                // buffer, so the lines are unwrapped raw messages.
                PopulateActiveBuffer();
                UnityCustomOutputVisualHandler();

            }

            private void PopulateActiveBuffer()
            {
                // Populate buffer with new search results
                if (_activeBuffer != _mainBuffer)
                {
                    // Cleared first because it is refilled from scratch; otherwise results would
                    // appear twice.
                    _activeBuffer.buffer.Clear();
                    _activeBuffer.searchFilter.RegisterSearchOutput(SearchResults);
                    for (int j = 0; j < Unfuddle.MessageBufferSize; ++j)
                    {
                        _activeBuffer.ProcessLine(Unfuddle.GetMessage(j));
                    }
                    _activeBuffer.searchFilter.RegisterSearchOutput(null);
                }
            }

            private void SearchResults(string searchResults)
            {
                // Passed unfiltered so the search results are never hidden by the search that made
                // them.
                _activeBuffer.ProcessLine(new LogInfo(searchResults, MessageFilter.SPECIAL, string.Empty), false);
            }

            private bool IsValidSearchArgument(string arg)
            {
                switch(arg.ToLower())
                {
                    case SEARCH_TYPE:
                    case SEARCH_TEXT:
                    case SEARCH_SYSTEM:
                    case SEARCH_ID:
                        return true;
                    default:
                        return false;
                }
            }
            /// <summary>
            /// Parses the message type letters (e, w, s, l) into message filters.
            /// </summary>
            private MessageFilter[] ParseMessageFilter(string str)
            {
                List<MessageFilter> messageFilters = new List<MessageFilter>();

                // Every pass tests the whole string, so each letter's filter is added once for
                // each character of the argument. For example, "ew" adds ERROR and WARNING twice
                // each.
                for (int i = 0; i < str.Length; ++i)
                {
                    if (UnfuddleHelpers.Contains(str, "e") == true)
                    {
                        messageFilters.Add(MessageFilter.ERROR);
                    }
                    if (UnfuddleHelpers.Contains(str, "w") == true)
                    {
                        messageFilters.Add(MessageFilter.WARNING);
                    }
                    if (UnfuddleHelpers.Contains(str, "s") == true)
                    {
                        messageFilters.Add(MessageFilter.SUCCESS);
                    }
                    if (UnfuddleHelpers.Contains(str, "l") == true)
                    {
                        messageFilters.Add(MessageFilter.LOG);
                    }

                }


                return messageFilters.ToArray();
            }

            private string[] ParseStringFilter(string rawArgs)
            {
                char[] seperator = { COMMA };
                string[] args = rawArgs.Split(seperator,
                    StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < args.Length; ++i)
                {
                    // Allows "a, b" as well as "a,b".
                    args[i] = args[i].Trim();
                }
                return args;
            }
            #endregion

			public void GUILogButton()
			{
				// Flips visibility; the panel, the scroll bar and the text are kept in step.
				isDisplayed = (isDisplayed == true) ? false : true ;
                mainPanel.SetActive(isDisplayed);

                if (_isTextOutputEnabled == true)
                {
                    scrollBarObject.SetActive(isDisplayed);
                    textOutputObject.SetActive(isDisplayed);
			    }
            }

            /// <summary>
            /// Listener to event emitted by the scroll bar when a new value has been
            /// chosen. We want to be able to update the visual text output when 
            /// this event occurs.
            /// </summary>
            /// <param name="value">Value.</param>
            public void GUIOnScroll(float value)
            {
                UpdateOutputText();
            }

			#region Event Commands
			private void BuiltInCommandHandler(string commandInfo){
				// Only the first dot splits the task from its arguments, so "find.type(x).text(y)"
				// passes "type(x).text(y)" on to SearchHandler.
				string[] commandData = UnfuddleHelpers.SplitOnFirstDot(commandInfo);
                string task = string.Empty;
				string commandArgs = string.Empty;


				// Validate we have a correct amount of data
				if (commandData.Length == 0){
					return;
				}

				// Encountered a command string without arguments, which is valid
				task = commandData [0];

				if (commandData.Length > 1){
					commandArgs = commandData [1];
				}

				switch (task.ToLower()) {
				// Event case when sending search commands
				case CMD_SEARCH:
					SearchHandler (commandArgs);
					break;
				// When clearing all search buffers
				case CMD_SEARCH_CLEAR_ALL:
					ClearAllSearches ();
					break;
				// When clearing only the search related to current tab
				case CMD_SEARCH_CLEAR:
					ClearSearchInCurrentTab ();
					break;
				// When email all debug messages
				case CMD_EMAIL_DUMP:
					EmailDump ();
					break;
				// When email all error messages
				case CMD_EMAIL_ERRORS:
					EmailErrors ();
					break;
				// When needed detailed help about a certain command
				case CMD_HELP:
					Unfuddle.CommandHelp (commandArgs);
					break;
				// Other registered commands
				default:
                    // Anything that is not built in is passed on whole, dots included.
                    Unfuddle.CommandHandler(commandInfo);
                    break;
				}


			}

			/// <summary>
			/// Clears all search data.
			/// </summary>
			private void ClearAllSearches()
			{
				// All search tabs are emptied and the view returns to tab 0. GUISetActiveBuffer(0)
				// is called on each pass, so tab colours update each time.
				for (int i = 1; i < _customBuffers.Length; ++i)
				{
					_customBuffers[i].buffer.Clear();
					_customBuffers[i].ClearFilters();
					_customBuffers[i].ResetName();

					// Switch the active tab on the fly to the 0 tab automatically, in the event 
					// the current active tab is about to disappear.
					GUISetActiveBuffer (0);
				}
			}
			/// <summary>
			/// Clears only the data of the search that is related to the current tab.
			/// </summary>
			private void ClearSearchInCurrentTab()
			{
				// The main tab is never cleared by this command.
				if(_activeBuffer != _mainBuffer)
				{
					_activeBuffer.buffer.Clear();
					_activeBuffer.ClearFilters();
					_activeBuffer.ResetName();

					UpdateTabVisuals(_activeBuffer);

					// Repopulate the buffer with all buffer data based on remaining filters, if any.
					PopulateActiveBuffer();
					UnityCustomOutputVisualHandler();
				}
				else
				{
					// Do nothing. We don't want to clear the Main log.
				}
			}
			#endregion

			public void GUIOnEndEdit(string val)
            {
                // We only care about the event when it finishes typing in the new data
                // to be parsed.
                if (string.IsNullOrEmpty( inputField.text))
                {
                    return;
                }

				BuiltInCommandHandler (inputField.text);
				inputField.text = string.Empty;
            }



            // Changes the buffer that determines the information 
            public void GUISetActiveBuffer(int index)
            {
                // No checks required since in GUI we will keep control of what buffers we have access to
                _activeBuffer = _customBuffers[index]; 

                UpdateTabVisuals(index);
                PopulateActiveBuffer();
                UnityCustomOutputVisualHandler();
            }

            private void UpdateTabVisuals(int selectedIndex)
            {
                // tabTexts and _customBuffers must be at least as long as tabButtons. Green is the
                // selected tab, yellow a tab holding a search, white a free tab.
                for (int i = 0; i < tabButtons.Length; ++i)
                {
                    tabTexts[i].text = _customBuffers[i].name;
                    if (i == selectedIndex)
                    {
                        tabButtons[i].image.color = Color.green;
                    }
                    else
                    {
                        if (_customBuffers[i].isSearchInUse == true)
                        {
                            tabButtons[i].image.color = Color.yellow;
                        }
                        else
                        {
                            tabButtons[i].image.color = Color.white;
                        }
                    }
                }
            }

            private void UpdateTabVisuals(UnfuddleUnityConsoleBuffer buffer)
            {
                for (int i = 0; i < _customBuffers.Length; ++i)
                {
                    if (_customBuffers[i] == buffer)
                    {
                        UpdateTabVisuals(i);
                        return;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Object that holds search related data for a console buffer.
        /// </summary>
        public class UnfuddleUnityConsoleBuffer
        {
            private CircularBuffer<LogInfo> _buffer;
            private TextGenerationSettings _textGenerationSettings;
            private CustomSearchFilter _searchFilter;
            private bool _isSearchInUse;
            private string _defaultName = string.Empty;
            private string _name = string.Empty;

            public UnfuddleUnityConsoleBuffer(int size, string name, CustomSearchFilter searchFilter, TextGenerationSettings textGenSettings)
            {
                _buffer = new CircularBuffer<LogInfo>(size);
                _defaultName = name;
                _name = name;
                _searchFilter = searchFilter;
                _textGenerationSettings = textGenSettings;

            }

            private UnfuddleUnityConsoleBuffer()
            {

            }

            #region Properties
            public CircularBuffer<LogInfo> buffer
            {
                get { return _buffer; }
            }

            public TextGenerationSettings textGenerationSettings
            {
                get { return _textGenerationSettings; }
            }

            public CustomSearchFilter searchFilter
            {
                get
                {
                    return _searchFilter;
                }

            }
            public bool isSearchInUse
            {
                get { return _isSearchInUse; }
            }

            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            public string defaultName
            {
                get { return _defaultName; }
            }

            #endregion






            #region Search Methods
            public void AddKeywordFilter(string[] keywords)
            {
                _searchFilter.AddKeywordFilter(keywords);
                _isSearchInUse = true;
            }
            public void AddMessageFilter(MessageFilter[] filterID)
            {
                for (int i = 0; i < filterID.Length; ++i)
                {
                    _searchFilter.AddMessageFilter(filterID[i]);
                }
                _isSearchInUse = true;
            }

			// Search methods are all case-insensitive
            public void AddSystemFilter(string[] systemNames)
            {
                for (int i = 0; i < systemNames.Length; ++i)
                {
                    string[] relatedSubSystems;
                    // A lowercased name already present is skipped. This also stops the recursion
                    // when subsystems refer back to each other.
                    if (_searchFilter.FilterContainsSystem(systemNames[i].ToLower()) == false)
                    {
                        _searchFilter.AddSystemFilter(systemNames[i].ToLower());

                        relatedSubSystems = Unfuddle.GetRelatedSubSystems(systemNames[i]);
                        if (relatedSubSystems != null)
                        {
                            AddSystemFilter(relatedSubSystems);
                        }
                    }
                }
                _isSearchInUse = true;
            }
            public void AddTypeFilter(string[] types)
            {
                for (int i = 0; i < types.Length; ++i)
                {

                    _searchFilter.AddTypeFilter(types[i]);
                }
                _isSearchInUse = true;

            }
            public void ClearFilters()
            {
                _searchFilter.ClearFilters();
                _isSearchInUse = false;

            }
            #endregion


#region Text Methods
			/// <summary>
			/// Strips rich-text tags from messages before wrapping. Each colour is added again on
			/// display, so the tags never count towards line width or split across lines.
			/// </summary>
			Regex frontColorFilter = new Regex(	@"<\s*\w*\s*color.*?>");
			Regex backColorFilter = new Regex(	@"<\s*\w*\s*/color>");
			Regex frontBoldFilter = new Regex (	@"<\s*\w*\s*b.*?>");
			Regex backBoldFilter = new Regex (	@"<\s*\w*\s*/b>");
			/// <summary>
			/// These loose patterns can also match other tags starting with i or b, and tags with a
			/// prefix word.
			/// </summary>
			Regex frontItalicsFilter = new Regex (	@"<\s*\w*\s*i.*?>");
			Regex backItalicsFilter = new Regex (	@"<\s*\w*\s*/i>");
			Regex frontSizeFilter = new Regex (	@"<\s*\w*\s*size.*?>");
			Regex backSizeFilter = new Regex (	@"<\s*\w*\s*/size>");

			private string RemoveRichText(string msg){
				msg = frontColorFilter.Replace(msg, string.Empty);
				msg = backColorFilter.Replace(msg, string.Empty);
				msg = frontBoldFilter.Replace(msg, string.Empty);
				msg = backBoldFilter.Replace(msg, string.Empty);
				msg = frontItalicsFilter.Replace(msg, string.Empty);
				msg = backItalicsFilter.Replace(msg, string.Empty);
				msg = frontSizeFilter.Replace(msg, string.Empty);
				msg = backSizeFilter.Replace(msg, string.Empty);

				return msg;

			}

            public void ResetName()
            {
                _name = _defaultName;
            }
            public string GetContent(int topIndex, int numViewableLines)
            {
                string outputText = string.Empty;

                if (topIndex < 0)
                {
                    topIndex = 0;
                }

                // Joins up to numViewableLines lines from topIndex with '\n', with no newline
                // after the last one.
                for (int i = topIndex, end = topIndex + numViewableLines; i < end; ++i)
                {
                	if (i >= buffer.Length) {
                		break;
                	}

               		// Every line is wrapped in its own colour tag, so a colour never spills past a
               		// wrapped line.
               		outputText += ApplyColorTags(_buffer[i].message, _buffer[i].filterID, _buffer[i].systemName);

                    if (i < end - 1 && i < buffer.Length - 1)
                    {
                        outputText += '\n';
                    }
                }

                return outputText;
            }

            public string ApplyColorTags(string message, MessageFilter filterID, string system="")
            {
                string colorCode;

				switch(filterID){
				    case MessageFilter.LOG:
					    // Plain logs take the colour registered for their system; without a system
					    // they are white.
					    if (!string.IsNullOrEmpty(system)){
						    colorCode = Unfuddle.GetSystemColorCode(system);
					    }
					    else{
						    colorCode = "white";
					    }
					    break;
				    case MessageFilter.WARNING:
					    colorCode = "orange";
					    break;
				    case MessageFilter.ERROR:
					    colorCode = "red";
					    break;
				    case MessageFilter.SUCCESS:
					    colorCode = "green";
					    break;
					case MessageFilter.SPECIAL:
						colorCode = "cyan";
						break;
				    default:
					    colorCode = "grey";
					    break;
				}

				return string.Format("<color={0}>{1}</color>", colorCode, message);
            }
            #endregion




            public void ProcessLine(LogInfo logInfo, bool filterMessage = true)
            {
                if ((filterMessage == true) && (_searchFilter.Allowed(logInfo) == false))
                {
                    return;
                }

                string cleanedMessage = RemoveRichText(logInfo.message);

                // Split the message into its separate lines to be parsed
                string[] cleanedMessageTokens = cleanedMessage.Split('\n');

                for (int i = 0; i < cleanedMessageTokens.Length; ++i)
                {
                    this.ProcessLineToken(cleanedMessageTokens[i], logInfo.filterID, logInfo.systemName, logInfo.typeID);
                }
            }

            private void ProcessLineToken(string msg, MessageFilter id, string systemName, TypeIdentifier typeID=null)
            {
                TextGenerator gen = new TextGenerator ();
                // Forces wrapping whatever the Text component is set to, so each stored entry is
                // one on-screen line.
                _textGenerationSettings.horizontalOverflow = HorizontalWrapMode.Wrap;
                gen.Populate (msg, _textGenerationSettings);

                IList<UILineInfo> lines = gen.lines;

                for (int j = 0; j < lines.Count; ++j) {
                    int startIndex = lines [j].startCharIdx;
                    // A line ends where the next one starts; the last line runs to the end of the
                    // message.
                    int endIndex = msg.Length;

                    if ((j + 1) < lines.Count)
                        endIndex = lines [j + 1].startCharIdx;

                    int length = endIndex - startIndex;

                    buffer.Add(new LogInfo(msg.Substring(startIndex, length), id, systemName, typeID));
                }
            }

			public string DumpMessage(bool includeColor = false)
			{
				string msgToSend = string.Empty;

				// Starts at LOG, so a dump that begins with another type opens with a blank line.
				MessageFilter prevMessageType = MessageFilter.LOG;

				for (int i = 0; i < this.buffer.Length; ++i)
				{
					LogInfo msg = this.buffer[i];

					string innerMsg = msg.message;

					if (!includeColor)
					{
						Regex frontColorFilter = new Regex(	@"<\s*\w*\s*color.*?>");
						Regex backColorFilter = new Regex(	@"<\s*\w*\s*/color>");
						innerMsg = frontColorFilter.Replace(innerMsg, string.Empty);
						innerMsg = backColorFilter.Replace(innerMsg, string.Empty);
					}

					// A blank line goes in each time the message type changes.
					if (msg.filterID != prevMessageType)
					{
						// Empty line in between groups of messages
						msgToSend += '\n';
						prevMessageType = msg.filterID;
					}

					

					msgToSend += innerMsg + '\n';
				}

				return msgToSend;
			}


			public string DumpErrorMessages()
			{
			string msgToSend = string.Empty;
			
				for (int i = 0; i < this.buffer.Length; ++i)
				{
					LogInfo msg = this.buffer[i];
					
                    if (this.buffer[i].filterID == MessageFilter.ERROR)
                    {
                        string innerMsg = msg.message;

                        Regex frontColorFilter = new Regex (	@"<\s*\w*\s*color.*?>");
                        Regex backColorFilter = new Regex (	@"<\s*\w*\s*/color>");
                        innerMsg = frontColorFilter.Replace (innerMsg, string.Empty);
                        innerMsg = backColorFilter.Replace (innerMsg, string.Empty);

                        msgToSend += innerMsg + '\n';


                    }
				}
			
				return msgToSend;
			}

		}
}
