/*
 * Builds the Unfuddle console view by hand from UI components, wires its callbacks as its prefab
 * would, then types commands and reads back what the console shows. OpenConsole keeps the output
 * text, input field, tab buttons and tab labels in fields that Enter and Lines later use. Each
 * test compares the trailing lines of the output. It reads tab state from each tab button's image
 * colour and its label text.
 */
using Jalnodor.UnfuddleSystem.Console;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>
    /// The Unfuddle debug console: its log is static and outlives a test, so each test looks only at
    /// the newest lines it produced itself.
    /// </summary>
    public class LibrariesConsoleTests : EngineTest
    {
        /// <summary>
        /// The number of tabs; the console receives exactly this many buttons and labels.
        /// </summary>
        private const int Tabs = 4;
        private Text m_output;
        private InputField m_input;
        private Button[] m_tabButtons;
        private Text[] m_tabTexts;

        /// <summary>The console view as its prefab joins it: output text, scroll bar, input field and four tabs.</summary>
        private void OpenConsole()
        {
            GameObject root = new GameObject("ConsoleLandscapeView");
            // The root stays inactive while it is built, because Unity runs no Awake or OnEnable
            // on an inactive object. The console therefore starts only after every reference has
            // been set.
            root.SetActive(false);
            UnfuddleUnityConsole console = root.AddComponent<UnfuddleUnityConsole>();

            m_output = new GameObject("Output").AddComponent<Text>();
            m_output.transform.SetParent(root.transform, false);
            m_output.rectTransform.sizeDelta = new Vector2(2000.0f, 300.0f);
            Scrollbar scrollBar = new GameObject("Scrollbar").AddComponent<Scrollbar>();
            scrollBar.transform.SetParent(root.transform, false);
            // Scrolling and finishing an edit are routed to the console's handlers, as in the
            // prefab.
            scrollBar.onValueChanged.AddListener(console.GUIOnScroll);
            m_input = new GameObject("Input").AddComponent<InputField>();
            m_input.transform.SetParent(root.transform, false);
            m_input.onEndEdit.AddListener(console.GUIOnEndEdit);

            m_tabButtons = new Button[Tabs];
            m_tabTexts = new Text[Tabs];
            for (int i = 0; i < Tabs; ++i)
            {
                GameObject tab = new GameObject("Tab" + i);
                tab.transform.SetParent(root.transform, false);
                m_tabButtons[i] = tab.AddComponent<Button>();
                m_tabButtons[i].image = tab.AddComponent<Image>();
                // A copy per iteration. All the lambdas share the loop variable i, so without the
                // copy every tab would select buffer 4.
                int index = i;
                m_tabButtons[i].onClick.AddListener(() => console.GUISetActiveBuffer(index));
                m_tabTexts[i] = new GameObject("Label").AddComponent<Text>();
                m_tabTexts[i].transform.SetParent(tab.transform, false);
            }

            // Serialized.Set writes the console's fields by name, joining each one to the objects
            // built above.
            Serialized.Set(console, "mainPanel", root);
            Serialized.Set(console, "scrollBar", scrollBar);
            Serialized.Set(console, "scrollBarObject", scrollBar.gameObject);
            Serialized.Set(console, "textOutput", m_output);
            Serialized.Set(console, "textOutputObject", m_output.gameObject);
            Serialized.Set(console, "inputField", m_input);
            Serialized.Set(console, "tabButtons", m_tabButtons);
            Serialized.Set(console, "tabTexts", m_tabTexts);
            root.SetActive(true);
            // One frame lets the newly active console start before the first command.
            PlayerLoop.RunFrame();
        }

        private void Enter(string command)
        {
            m_input.Type(command);
            // Ending the edit raises onEndEdit, which passes the typed text to the console.
            m_input.DeactivateInputField();
        }

        private string[] Lines
        {
            // Split on newlines so callers can take the last lines with an index from the end.
            get { return m_output.text.Split('\n'); }
        }

        [Fact]
        public void ConsoleRunsTypedCommandsAndShowsTheirOutput()
        {
            OpenConsole();

            // The double space still gives exactly two arguments, shown as [rose, tulip].
            Enter("echo.rose  tulip");
            // The input field is emptied once the command has run.
            Assert.Equal(string.Empty, m_input.text);
            Assert.EndsWith("<color=white>[rose, tulip]</color>", m_output.text);

            Enter("help.echo");
            Assert.EndsWith("<color=cyan>EchoCommand: Test command which will output to as a log message all arguments provided to it.</color>", m_output.text);

            // "Help" with a capital letter still lists the commands.
            Enter("Help");
            // The last seven lines are the header, the five commands and the footer.
            Assert.Equal(new[]
            {
                "<color=cyan>-- List Of Commands --</color>",
                "<color=cyan>Clear Player Prefs</color>",
                "<color=cyan>Delete Object</color>",
                "<color=cyan>Echo</color>",
                "<color=cyan>Obj</color>",
                "<color=cyan>Test Unfuddler</color>",
                "<color=cyan>-- Enter 'Help.(command name)' for more information on a specific command.</color>"
            }, Lines[^7..]);
        }

        [Fact]
        public void ConsoleSearchShowsOnlyMatchingLinesInASearchTabUntilCleared()
        {
            OpenConsole();
            Debug.LogWarning("peony drooping");
            Debug.LogError("peony wilted");

            // Filters by message kind "e": the error shows and the warning does not, in tab 1,
            // which turns green and is labelled with the filter.
            Enter("find.msgid(e)");

            Assert.Equal(Color.green, m_tabButtons[1].image.color);
            Assert.Equal("msgid=e", m_tabTexts[1].text);
            Assert.EndsWith("<color=red>peony wilted</color>", m_output.text);
            Assert.DoesNotContain("peony drooping", m_output.text);

            Enter("clear");
            // Clearing the search returns tab 1's label to "1" and brings both lines back into the
            // output.
            Assert.Equal("1", m_tabTexts[1].text);
            Assert.EndsWith("<color=orange>peony drooping</color>\n<color=red>peony wilted</color>", m_output.text);

            Enter("find.text(drooping)");
            // "clear all" puts tab 0 back as the green tab and leaves tab 1 white, with its plain
            // label.
            Enter("clear all");
            Assert.Equal(Color.green, m_tabButtons[0].image.color);
            Assert.Equal(Color.white, m_tabButtons[1].image.color);
            Assert.Equal("1", m_tabTexts[1].text);
        }

        [Fact]
        public void ConsoleSearchCombinesMessageKindSystemTextAndTypeFiltersOnLiveAndLoggedLines()
        {
            OpenConsole();

            // The filter is set before the command runs, so it also applies to lines logged
            // afterwards.
            Enter("find.sys(Sys1).msgid(w)");
            Enter("test unfuddler");
            Assert.Equal(new[] { "<color=orange>Test Message Warning</color>", "<color=orange>Test Message Warning With System</color>" }, Lines[^2..]);

            // No test message carries Sys2 together with that text, so nothing matches.
            Enter("find.sys(Sys2).text(with system)");
            Assert.Equal("sys=Sys2/text=with system", m_tabTexts[1].text);
            Assert.DoesNotContain("Test Message", m_output.text);

            Enter("find.type(TestUnfuddlerCommand).msgid(s)");
            string[] last = Lines[^4..];
            // Each line matched by type gets its own header naming the type and a numeric UID.
            Assert.Matches(@"^<color=cyan>-- Type 'TestUnfuddlerCommand', UID: \d+ --</color>$", last[0]);
            Assert.Equal("<color=green>Test Message Success</color>", last[1]);
            // The header repeats before the second match.
            Assert.Equal(last[0], last[2]);
            Assert.Equal("<color=green>Test Message Success With System</color>", last[3]);
        }

        [Fact]
        public void ConsoleAnswersUnknownCommandsBadArgumentsAndMalformedSearches()
        {
            OpenConsole();

            Enter("grow.rose");
            Assert.EndsWith("<color=cyan>GrowCommand is not a valid command.</color>", m_output.text);
            Enter("help.grow");
            Assert.EndsWith("<color=cyan> No help info available! grow is not a valid command.</color>", m_output.text);
            Enter("obj.Nowhere");
            Assert.EndsWith("<color=white>Object: 'Nowhere' was not found.</color>", m_output.text);

            // A snapshot of the output, to show that the next three inputs add nothing to it.
            string before = m_output.text;
            // An extra argument means Output is not deleted. An unclosed bracket and an unknown
            // filter key leave the tabs as they were.
            Enter("delete object.Output extra");
            Enter("find.text(rose");
            Enter("find.colour(red)");
            Assert.Equal(before, m_output.text);
            Assert.NotNull(GameObject.Find("Output"));
            Assert.Equal(Color.green, m_tabButtons[0].image.color);
            Assert.Equal("1", m_tabTexts[1].text);
        }
    }
}
