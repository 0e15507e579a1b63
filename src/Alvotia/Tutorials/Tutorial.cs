/*
 * Runs a data-driven tutorial as a state machine that the caller advances by calling Update
 * repeatedly. A run goes through a begin segment, then an ordered list of steps, then a complete
 * segment. Each segment has conditions that must all hold and actions to run when they do. A
 * segment may also have an event listener, and then progress waits for the listener's trigger
 * instead of polling. While running, a separate list of states is rechecked, and the first state
 * whose conditions hold runs its actions whenever it differs from the current one. Definitions are
 * built with the Add and Set methods, and Reset clears only run progress.
 */
using System;
using System.Collections.Generic;

using Alvotia.RestfulService;

namespace Alvotia.Tutorials
{
  public class Tutorial
  {
    public delegate void LogDelegate(string log);

    public string Name { get; set; }
    public Action<Tutorial> OnBegin;
    /// <summary>
    /// Receives TimeSpan.Zero when the tutorial is bypassed, otherwise the time from begin to
    /// completion measured on ServiceSession.ServerNow.
    /// </summary>
    public Action<Tutorial, TimeSpan> OnComplete;
    /// <summary>
    /// Receives the finished step's index and the time since the previous step finished or, for the
    /// first step, since begin.
    /// </summary>
    public Action<Tutorial, Int32, TimeSpan> OnStepComplete;
    public bool IsRunning { get { return m_isRunning; } }
    public bool IsComplete { get { return m_isComplete; } }
    public Int32 CurrentStep { get { return m_currentStep; } }
    public Int32 TotalSteps { get { return m_steps != null ? m_steps.Count : 0; } }
    public Int32 CurrentState { get { return m_currentState; } }
    public Int32 TotalStates { get { return m_states != null ? m_states.Count : 0; } }
    /// <summary>
    /// Filled by the loader from the JSON; nothing in Tutorial reads these flags.
    /// </summary>
    public List<string> Flags = new List<string>();


    /// <summary>
    /// Optional sink for progress messages that include Name; when it is null no message is
    /// formatted.
    /// </summary>
    public LogDelegate logCallback;

    private DateTime m_startTime;
    private DateTime m_stepStartTime;
    private Boolean m_isRunning;
    /// <summary>
    /// Set once the step index has passed the last step, or at once when there are no steps; from
    /// then on Update polls the complete segment instead of steps.
    /// </summary>
    private Boolean m_stepsComplete;
    private Boolean m_isComplete;
    /// <summary>
    /// -1 means no step has been entered yet, and the first UpdateStep moves it to 0 through
    /// NextStep; it equals m_steps.Count once every step has finished.
    /// </summary>
    private Int32 m_currentStep = -1;
    /// <summary>
    /// Stays -1 until some state matches; UpdateState changes it only on a match, so it does not
    /// return to -1 during a run.
    /// </summary>
    private Int32 m_currentState = -1;
    private TutorialSegment m_beginSegment = new TutorialSegment();
    /// <summary>
    /// Checked only after the begin conditions pass; if the list is non-empty and every entry
    /// holds, the tutorial completes without running begin actions.
    /// </summary>
    private List<ITutorialCondition> m_bypassConditions = new List<ITutorialCondition>();
    private List<TutorialSegment> m_steps = new List<TutorialSegment>();
    private List<TutorialSegment> m_states = new List<TutorialSegment>();
    private TutorialSegment m_completeSegment = new TutorialSegment();

    /// <summary>
    /// Stops at the first false condition, and an empty list yields true, so a segment with no
    /// conditions passes as soon as it is checked. Example: [true, false, true] returns false after
    /// evaluating two conditions.
    /// </summary>
    public static Boolean EvaluateConditions(List<ITutorialCondition> tutorialConditions)
    {
      for (Int32 i = 0; i < tutorialConditions.Count; i++) {
        if (!tutorialConditions[i].Evaluate()) {
          return false;
        }
      }

      return true;
    }

    public static void InvokeActions(List<ITutorialAction> tutorialActions)
    {
      for (Int32 i = 0; i < tutorialActions.Count; i++) {
        tutorialActions[i].Invoke();
      }
    }

    /// <summary>
    /// Clears run progress and stops any listener still listening on begin, steps or complete, so
    /// the next Update starts again from the begin segment; the added conditions, actions,
    /// listeners, states and subscribers all stay in place.
    /// </summary>
    public void Reset()
    {
      m_isRunning = false;
      m_stepsComplete = false;
      m_isComplete = false;

      m_currentStep = -1;
      m_currentState = -1;

      if (m_beginSegment.eventListener != null && m_beginSegment.eventListener.IsListening) {
        m_beginSegment.eventListener.StopListening();
      }

      for (Int32 i = 0; i < m_steps.Count; i++) {
        if (m_steps[i].eventListener != null && m_steps[i].eventListener.IsListening) {
          m_steps[i].eventListener.StopListening();
        }
      }

      if (m_completeSegment.eventListener != null && m_completeSegment.eventListener.IsListening) {
        m_completeSegment.eventListener.StopListening();
      }
    }

    public void AddBeginCondition(ITutorialCondition tutorialCondition)
    {
      if (tutorialCondition == null) {
        throw new ArgumentNullException("tutorialCondition");
      }

      m_beginSegment.conditionList.Add(tutorialCondition);
    }

    public void SetBeginEventListener(ITutorialEventListener tutorialEventListener)
    {
      if (tutorialEventListener == null) {
        throw new ArgumentNullException("tutorialEventListener");
      }

      // Unsubscribing the old listener first stops a replaced listener from still triggering
      // handleBeginEvent.
      if (m_beginSegment.eventListener != null) {
        m_beginSegment.eventListener.OnTrigger -= handleBeginEvent;
      }

      m_beginSegment.eventListener = tutorialEventListener;

      if (m_beginSegment.eventListener != null) {
        m_beginSegment.eventListener.OnTrigger += handleBeginEvent;
      }
    }

    public void AddBypassCondition(ITutorialCondition tutorialCondition)
    {
      if (tutorialCondition == null) {
        throw new ArgumentNullException("tutorialCondition");
      }

      m_bypassConditions.Add(tutorialCondition);
    }

    public void AddBeginAction(ITutorialAction tutorialAction)
    {
      if (tutorialAction == null) {
        throw new ArgumentNullException("tutorialAction");
      }

      m_beginSegment.actionList.Add(tutorialAction);
    }

    /// <summary>
    /// Returns the new step's index for the indexed overloads; with two steps already added it
    /// returns 2.
    /// </summary>
    public Int32 AddStep()
    {
      if (m_steps == null) {
        m_steps = new List<TutorialSegment>();
      }

      m_steps.Add(new TutorialSegment());

      return (m_steps.Count - 1);
    }

    /// <summary>
    /// Targets the most recently added step and creates step 0 first when none exist.
    /// </summary>
    public void AddStepCondition(ITutorialCondition tutorialCondition)
    {
      if (tutorialCondition == null) {
        throw new ArgumentNullException("tutorialCondition");
      }

      if (m_steps == null) {
        m_steps = new List<TutorialSegment>();
      }

      if (m_steps.Count == 0) {
        AddStep();
      }

      AddStepCondition(tutorialCondition, (m_steps.Count - 1));
    }

    public void AddStepCondition(ITutorialCondition tutorialCondition, Int32 stepIndex)
    {
      if (tutorialCondition == null) {
        throw new ArgumentNullException("tutorialCondition");
      }

      // stepIndex must refer to an added step; List indexing throws ArgumentOutOfRangeException
      // otherwise.
      m_steps[stepIndex].conditionList.Add(tutorialCondition);
    }

    /// <summary>
    /// Like AddStepCondition, this targets the last step and creates one if the list is empty.
    /// </summary>
    public void SetStepEventListner(ITutorialEventListener tutorialEventListener)
    {
      if (tutorialEventListener == null) {
        throw new ArgumentNullException("tutorialEventListener");
      }

      if (m_steps == null) {
        m_steps = new List<TutorialSegment>();
      }

      if (m_steps.Count == 0) {
        AddStep();
      }

      SetStepEventListener(tutorialEventListener, (m_steps.Count - 1));
    }

    public void SetStepEventListener(ITutorialEventListener tutorialEventListener, Int32 stepIndex)
    {
      if (tutorialEventListener == null) {
        throw new ArgumentNullException("tutorialEventListener");
      }

      // Unsubscribing the step's old listener keeps handleStepEvent tied to only the current
      // listener for that step.
      if (m_steps[stepIndex].eventListener != null) {
        m_steps[stepIndex].eventListener.OnTrigger -= handleStepEvent;
      }

      m_steps[stepIndex].eventListener = tutorialEventListener;

      if (m_steps[stepIndex].eventListener != null) {
        m_steps[stepIndex].eventListener.OnTrigger += handleStepEvent;
      }
    }

    public void AddStepAction(ITutorialAction tutorialAction)
    {
      if (tutorialAction == null) {
        throw new ArgumentNullException("tutorialAction");
      }

      if (m_steps == null) {
        m_steps = new List<TutorialSegment>();
      }

      if (m_steps.Count == 0) {
        AddStep();
      }

      AddStepAction(tutorialAction, (m_steps.Count - 1));
    }

    public void AddStepAction(ITutorialAction tutorialAction, Int32 stepIndex)
    {
      if (tutorialAction == null) {
        throw new ArgumentNullException("tutorialAction");
      }

      m_steps[stepIndex].actionList.Add(tutorialAction);
    }

    /// <summary>
    /// States are checked in index order, so when several match, the lowest index wins.
    /// </summary>
    public Int32 AddState()
    {
      if (m_states == null) {
        m_states = new List<TutorialSegment>();
      }

      m_states.Add(new TutorialSegment());

      return (m_states.Count - 1);

    }

    public void AddStateCondition(ITutorialCondition tutorialCondition)
    {
      if (tutorialCondition == null) {
        throw new ArgumentNullException("tutorialCondition");
      }

      if (m_states == null) {
        m_states = new List<TutorialSegment>();
      }

      if (m_states.Count == 0) {
        AddState();
      }

      AddStateCondition(tutorialCondition, (m_states.Count - 1));
    }

    public void AddStateCondition(ITutorialCondition tutorialCondition, Int32 stateIndex)
    {
      if (tutorialCondition == null) {
        throw new ArgumentNullException("tutorialCondition");
      }

      m_states[stateIndex].conditionList.Add(tutorialCondition);
    }

    public void AddStateAction(ITutorialAction tutorialAction)
    {
      if (tutorialAction == null) {
        throw new ArgumentNullException("tutorialAction");
      }

      if (m_states == null) {
        m_states = new List<TutorialSegment>();
      }

      if (m_states.Count == 0) {
        AddState();
      }

      AddStateAction(tutorialAction, (m_states.Count - 1));
    }

    public void AddStateAction(ITutorialAction tutorialAction, Int32 stateIndex)
    {
      if (tutorialAction == null) {
        throw new ArgumentNullException("tutorialAction");
      }

      m_states[stateIndex].actionList.Add(tutorialAction);
    }

    public void AddCompleteCondition(ITutorialCondition tutorialCondition)
    {
      if (tutorialCondition == null) {
        throw new ArgumentNullException("tutorialCondition");
      }

      m_completeSegment.conditionList.Add(tutorialCondition);
    }

    public void SetCompleteEventListener(ITutorialEventListener tutorialEventListener)
    {
      if (tutorialEventListener == null) {
        throw new ArgumentNullException("tutorialEventListener");
      }

      if (m_completeSegment.eventListener != null) {
        m_completeSegment.eventListener.OnTrigger -= handleCompleteEvent;
      }

      m_completeSegment.eventListener = tutorialEventListener;

      if (m_completeSegment.eventListener != null) {
        m_completeSegment.eventListener.OnTrigger += handleCompleteEvent;
      }
    }

    public void AddCompleteAction(ITutorialAction tutorialAction)
    {
      if (tutorialAction == null) {
        throw new ArgumentNullException("tutorialAction");
      }

      m_completeSegment.actionList.Add(tutorialAction);
    }

    /// <summary>
    /// Called from Update while not running. With a listener, begin is left to handleBeginEvent;
    /// without one, the begin conditions are polled here. When they pass, the tutorial is either
    /// bypassed, which sets m_isComplete but leaves m_isRunning false, or started by setting
    /// timers, firing OnBegin and then running begin actions.
    /// </summary>
    private void InitBeginSegment()
    {
      if (m_beginSegment.eventListener != null) {
        m_beginSegment.eventListener.StartListening();
      }
      else if (EvaluateConditions(m_beginSegment.conditionList)) {
        if (m_bypassConditions.Count > 0 && EvaluateConditions(m_bypassConditions)) {
          m_isComplete = true;

          if (OnComplete != null) {
            OnComplete(this, TimeSpan.Zero);
          }

          if (logCallback != null) {
            logCallback(string.Format("Tutorial: {0} bypassed after meeting specified conditions.", Name));
          }
        }
        else {
          if (logCallback != null) {
            logCallback(string.Format("Tutorial: {0} is invoking begin actions after specified conditions.", Name, m_currentStep));
          }

          // Both timers start at begin, so the first step's duration counts from here.
          m_startTime = ServiceSession.ServerNow;
          m_stepStartTime = ServiceSession.ServerNow;

          if (OnBegin != null) {
            OnBegin(this);
          }

          InvokeActions(m_beginSegment.actionList);
          m_isRunning = true;
        }
      }
    }

    /// <summary>
    /// Entered once, when steps finish. Without a listener it checks the complete conditions
    /// immediately; if they fail, Update keeps polling them on later calls.
    /// </summary>
    private void InitCompleteSegment()
    {
      if (m_completeSegment.eventListener != null) {
        m_completeSegment.eventListener.StartListening();
      }
      else if (EvaluateConditions(m_completeSegment.conditionList)) {
        if (logCallback != null) {
          logCallback(string.Format("Tutorial: {0} is invoking complete actions after specified conditions.", Name));
        }

        InvokeActions(m_completeSegment.actionList);
        m_isComplete = true;

        if (OnComplete != null) {
          OnComplete(this, (ServiceSession.ServerNow - m_startTime));
        }
      }
    }

    /// <summary>
    /// Each call returns early once complete, otherwise tries to begin, then either advances steps
    /// or polls completion, and finally updates states unless the run has just completed. A begin
    /// that succeeds in this call sets m_isRunning, so steps and states are processed in the same
    /// call.
    /// </summary>
    public void Update()
    {
      if (m_isComplete) {
        return;
      }

      if (!m_isRunning) {
        InitBeginSegment();
      }

      if (m_isRunning) {
        if (!m_stepsComplete) {
          UpdateStep();
        }
        else {
          // When a complete listener is set, completion is left to handleCompleteEvent and polling
          // is skipped.
          if (m_completeSegment.eventListener == null && EvaluateConditions(m_completeSegment.conditionList)) {
            if (logCallback != null) {
              logCallback(string.Format("Tutorial: {0} is invoking complete actions after specified conditions.", Name));
            }

            InvokeActions(m_completeSegment.actionList);
            m_isComplete = true;

            if (OnComplete != null) {
              OnComplete(this, (ServiceSession.ServerNow - m_startTime));
            }
          }
        }

        if (m_isRunning && !m_isComplete) {
          UpdateState();
        }
      }
    }

    /// <summary>
    /// With steps present, the first call enters step 0 and later calls poll the current step. With
    /// no steps, the run goes straight to the complete segment.
    /// </summary>
    private void UpdateStep()
    {
      if (m_steps.Count > 0) {
        if (m_currentStep < 0) {
          NextStep();
        }
        else if (m_currentStep < m_steps.Count) {
          // A step that has a listener advances only through handleStepEvent.
          if (m_steps[m_currentStep].eventListener == null && EvaluateConditions(m_steps[m_currentStep].conditionList)) {
            if (logCallback != null) {
              logCallback(string.Format("Tutorial: {0} is invoking actions for step {1} after specified conditions.", Name, m_currentStep));
            }

            InvokeActions(m_steps[m_currentStep].actionList);

            if (OnStepComplete != null) {
              OnStepComplete(this, m_currentStep, (ServiceSession.ServerNow - m_stepStartTime));
            }

            m_stepStartTime = ServiceSession.ServerNow;
            NextStep();
          }
        }
      }
      else if (!m_stepsComplete) {
        m_stepsComplete = true;
        InitCompleteSegment();
      }
    }

    /// <summary>
    /// Advances the index and enters that step: a listener starts listening, otherwise the
    /// conditions are checked at once, and if they pass the step finishes and NextStep recurses.
    /// Example with three listener-free steps whose conditions hold: one call moves 0, 1, 2, 3, and
    /// at 3, which equals Count, steps complete and the complete segment starts.
    /// </summary>
    private void NextStep()
    {
      m_currentStep++;

      if (m_currentStep < 0) {
        m_currentStep = 0;
      }

      // Clamped so the index never exceeds Count, the value meaning every step is done.
      if (m_currentStep > m_steps.Count) {
        m_currentStep = m_steps.Count;
      }

      if (m_currentStep < m_steps.Count) {
        if (m_steps[m_currentStep].eventListener != null) {
          m_steps[m_currentStep].eventListener.StartListening();
        }
        else if (EvaluateConditions(m_steps[m_currentStep].conditionList)) {
          if (logCallback != null) {
            logCallback(string.Format("Tutorial: {0} is invoking actions for step {1} after specified conditions.", Name, m_currentStep));
          }

          InvokeActions(m_steps[m_currentStep].actionList);

          if (OnStepComplete != null) {
            OnStepComplete(this, m_currentStep, (ServiceSession.ServerNow - m_stepStartTime));
          }

          m_stepStartTime = ServiceSession.ServerNow;
          NextStep();
        }
      }
      else if (!m_stepsComplete) {
        m_stepsComplete = true;
        InitCompleteSegment();
      }
    }

    /// <summary>
    /// Example: state 0's conditions fail and state 1's hold, so state 1 becomes current and its
    /// actions run; on the next call state 1 still matches, nothing changes, and its actions do not
    /// run again.
    /// </summary>
    private void UpdateState()
    {
      if (m_states.Count > 0) {
        Int32 newState = -1;

        for (Int32 i = 0; i < m_states.Count; i++) {
          if (EvaluateConditions(m_states[i].conditionList)) {
            newState = i;
            break;
          }
        }

        // If no state matches, the previous current state is kept.
        if (newState >= 0 && newState != m_currentState) {
          m_currentState = newState;

          if (logCallback != null) {
            logCallback(string.Format("Tutorial: {0} is invoking actions for state {1} after specified conditions and event.", Name, m_currentState));
          }

          InvokeActions(m_states[m_currentState].actionList);
        }
      }
    }

    /// <summary>
    /// Runs on the begin listener's trigger. The begin conditions are rechecked, and if they fail
    /// the listener keeps listening. On success it stops listening, then bypasses or begins like
    /// the polled path, and processes steps and states immediately instead of waiting for the next
    /// Update.
    /// </summary>
    private void handleBeginEvent(object sender, EventArgs e)
    {
      if (EvaluateConditions(m_beginSegment.conditionList)) {
        m_beginSegment.eventListener.StopListening();

        // As in the polled path, bypass needs at least one bypass condition. With no bypass
        // conditions, an empty list evaluates to true.
        if (m_bypassConditions.Count > 0 && EvaluateConditions(m_bypassConditions)) {
          m_isComplete = true;

          if (OnComplete != null) {
            OnComplete(this, TimeSpan.Zero);
          }

          if (logCallback != null) {
            logCallback(string.Format("Tutorial: {0} bypassed after meeting specified conditions and event.", Name));
          }
        }
        else {
          if (logCallback != null) {
            logCallback(string.Format("Tutorial: {0} is invoking begin actions after specified conditions and event.", Name, m_currentStep));
          }

          m_startTime = ServiceSession.ServerNow;
          m_stepStartTime = ServiceSession.ServerNow;

          if (OnBegin != null) {
            OnBegin(this);
          }

          InvokeActions(m_beginSegment.actionList);
          m_isRunning = true;

          UpdateStep();
          UpdateState();
        }
      }
    }

    /// <summary>
    /// Reads m_currentStep, so the trigger is treated as belonging to the current step. When
    /// conditions pass it stops that listener, finishes the step, enters the next one and refreshes
    /// states.
    /// </summary>
    private void handleStepEvent(object sender, EventArgs e)
    {
      if (EvaluateConditions(m_steps[m_currentStep].conditionList)) {
        m_steps[m_currentStep].eventListener.StopListening();

        if (logCallback != null) {
          logCallback(string.Format("Tutorial: {0} is invoking actions for step {1} after specified conditions and event.", Name, m_currentStep));
        }

        InvokeActions(m_steps[m_currentStep].actionList);

        if (OnStepComplete != null) {
          OnStepComplete(this, m_currentStep, (ServiceSession.ServerNow - m_stepStartTime));
        }

        m_stepStartTime = ServiceSession.ServerNow;
        NextStep();

        UpdateState();
      }
    }

    /// <summary>
    /// Completes the run only if the complete conditions hold when the trigger fires; otherwise the
    /// listener keeps listening.
    /// </summary>
    private void handleCompleteEvent(object sender, EventArgs e)
    {
      if (EvaluateConditions(m_completeSegment.conditionList)) {
        m_completeSegment.eventListener.StopListening();

        if (logCallback != null) {
          logCallback(string.Format("Tutorial: {0} is invoking complete actions after specified conditions and event.", Name));
        }

        InvokeActions(m_completeSegment.actionList);
        m_isComplete = true;

        if (OnComplete != null) {
          OnComplete(this, (ServiceSession.ServerNow - m_startTime));
        }
      }
    }

    /// <summary>
    /// Holds one segment's definition: conditions that must all hold, actions run in list order
    /// when they do, and an optional listener that makes progress wait for a trigger.
    /// </summary>
    private class TutorialSegment
    {
      public ITutorialEventListener eventListener;
      public List<ITutorialCondition> conditionList = new List<ITutorialCondition>();
      public List<ITutorialAction> actionList = new List<ITutorialAction>();
    }
  }
}
