/*
 * Builds Tutorial objects from JSON text whose top-level keys are tutorial names. For each entry
 * it reads flags, the begin segment, the steps and states arrays in order, and the complete
 * segment. Each condition, event and action node is turned into an object by one of three abstract
 * factory methods that a subclass provides, and a null result drops that node. Within a segment,
 * each recognized key is removed from a key list after use, so whatever remains is reported
 * through Debug.LogError as unknown.
 */
using System;
using System.Collections.Generic;

using Alvotia.Parsing;

using SimpleJSON;

using UnityEngine;

namespace Alvotia.Tutorials
{
  public abstract class TutorialLoader : ITutorialLoader
  {
    /// <summary>
    /// Key names of the tutorial JSON; this class reads flags, begin, bypass, steps, states,
    /// complete, conditions, event and actions.
    /// </summary>
    public const string k_tutorial = "tutorial";
    public const string k_flags = "flags";
    public const string k_begin = "begin";
    public const string k_bypass = "bypass";
    public const string k_steps = "steps";
    public const string k_states = "states";
    public const string k_complete = "complete";
    public const string k_conditions = "conditions";
    public const string k_event = "event";
    public const string k_actions = "actions";
    public const string k_name = "name";
    public const string k_target = "target";
    public const string k_value = "val";
    public const string k_or = "or";

    /// <summary>
    /// Example: {"intro":{"steps":[{},{}]}} yields one Tutorial named intro with two empty steps.
    /// Those steps pass as soon as they are entered, because an empty condition list evaluates
    /// true.
    /// </summary>
    public Tutorial[] LoadTutorials(string jsonRoot)
    {
      JSONNode tutorial = SimpleJSON.JSON.Parse(jsonRoot);

      // When Parse gives null, the result is an empty array and no tutorial is built.
      if (tutorial == null) {
        return new Tutorial[0];
      }

      List<string> tutorialKeys = new List<string>(tutorial.Keys);
      List<Tutorial> tutorials = new List<Tutorial>(tutorialKeys.Count);

      for (Int32 i = 0; i < tutorialKeys.Count; i++) {
        JSONNode tutorialEntryJSON = tutorial[tutorialKeys[i]];
        // Keys at this level are only tested for known names; other keys here are not reported.
        List<string> tutorialEntryKeys = new List<string>(tutorialEntryJSON.Keys);
        Tutorial newTutorial = new Tutorial();
        newTutorial.Name = tutorialKeys[i];

        if (tutorialEntryKeys.Contains(k_flags)) {
          JSONArray flags = tutorialEntryJSON[k_flags].AsArray;

          for (Int32 f = 0; f < flags.Count; f++) {
            // Each flag goes through JsonUtil.ValidateString with string.Empty as the fallback
            // before being stored.
            string flag = JsonUtil.ValidateString(flags[f], string.Empty);
            newTutorial.Flags.Add(flag);
          }
        }

        if (tutorialEntryKeys.Contains(k_begin)) {
          LoadBeginSegment(newTutorial, tutorialEntryJSON[k_begin]);
        }

        // Array order sets the step indices, and steps run in that order.
        if (tutorialEntryKeys.Contains(k_steps)) {
          JSONArray tutorialSteps = tutorialEntryJSON[k_steps].AsArray;

          for (Int32 j = 0; j < tutorialSteps.Count; j++) {
            LoadStepSegment(newTutorial, tutorialSteps[j]);
          }
        }

        if (tutorialEntryKeys.Contains(k_states)) {
          JSONArray tutorialStates = tutorialEntryJSON[k_states].AsArray;

          for (Int32 j = 0; j < tutorialStates.Count; j++) {
            LoadStateSegment(newTutorial, tutorialStates[j]);
          }
        }

        if (tutorialEntryKeys.Contains(k_complete)) {
          LoadCompleteSegment(newTutorial, tutorialEntryJSON[k_complete]);
        }

        tutorials.Add(newTutorial);
      }

      return tutorials.ToArray();
    }

    /// <summary>
    /// Reads conditions, event, bypass and actions; in the JSON, bypass conditions live inside the
    /// begin object.
    /// </summary>
    private void LoadBeginSegment(Tutorial tutorial, JSONNode beginJSON)
    {
      List<string> tutorialKeys = new List<string>(beginJSON.Keys);

      if (tutorialKeys.Contains(k_conditions)) {
        JSONArray conditions = beginJSON[k_conditions].AsArray;

        for (Int32 i = 0; i < conditions.Count; i++) {
          ITutorialCondition conditionEntry = CreateCondition(conditions[i]);

          if (conditionEntry != null) {
            tutorial.AddBeginCondition(conditionEntry);
          }
        }

        // Removing each handled key leaves only unrecognized ones for LogUnknownKeys.
        tutorialKeys.Remove(k_conditions);
      }

      if (tutorialKeys.Contains(k_event)) {
        ITutorialEventListener eventEntry = CreateEventListener(beginJSON[k_event]);

        if (eventEntry != null) {
          tutorial.SetBeginEventListener(eventEntry);
        }

        tutorialKeys.Remove(k_event);
      }

      if (tutorialKeys.Contains(k_bypass)) {
        JSONArray conditions = beginJSON[k_bypass].AsArray;

        for (Int32 i = 0; i < conditions.Count; i++) {
          ITutorialCondition conditionEntry = CreateCondition(conditions[i]);

          if (conditionEntry != null) {
            tutorial.AddBypassCondition(conditionEntry);
          }
        }

        tutorialKeys.Remove(k_bypass);
      }

      if (tutorialKeys.Contains(k_actions)) {
        JSONArray actions = beginJSON[k_actions].AsArray;

        for (Int32 i = 0; i < actions.Count; i++) {
          ITutorialAction actionEntry = CreateAction(actions[i]);

          if (actionEntry != null) {
            tutorial.AddBeginAction(actionEntry);
          }
        }

        tutorialKeys.Remove(k_actions);
      }

      LogUnknownKeys(tutorial.Name, k_begin, tutorialKeys);
    }

    private void LoadStepSegment(Tutorial tutorial, JSONNode stepJSON)
    {
      List<string> tutorialKeys = new List<string>(stepJSON.Keys);
      // The step is added before its keys are read, so an object with no usable keys still creates
      // a step, and that step passes immediately.
      Int32 stepIndex = tutorial.AddStep();

      if (tutorialKeys.Contains(k_conditions)) {
        JSONArray conditions = stepJSON[k_conditions].AsArray;

        for (Int32 i = 0; i < conditions.Count; i++) {
          ITutorialCondition conditionEntry = CreateCondition(conditions[i]);

          if (conditionEntry != null) {
            tutorial.AddStepCondition(conditionEntry, stepIndex);
          }
        }

        tutorialKeys.Remove(k_conditions);
      }

      if (tutorialKeys.Contains(k_event)) {
        ITutorialEventListener eventEntry = CreateEventListener(stepJSON[k_event]);

        if (eventEntry != null) {
          tutorial.SetStepEventListener(eventEntry, stepIndex);
        }

        tutorialKeys.Remove(k_event);
      }

      if (tutorialKeys.Contains(k_actions)) {
        JSONArray actions = stepJSON[k_actions].AsArray;

        for (Int32 i = 0; i < actions.Count; i++) {
          ITutorialAction actionEntry = CreateAction(actions[i]);

          if (actionEntry != null) {
            tutorial.AddStepAction(actionEntry, stepIndex);
          }
        }

        tutorialKeys.Remove(k_actions);
      }

      // Unknown keys are reported under the segment name "steps" without the step's index.
      LogUnknownKeys(tutorial.Name, k_steps, tutorialKeys);
    }

    /// <summary>
    /// States have no listener, so an event key in a state object is reported as unknown.
    /// </summary>
    private void LoadStateSegment(Tutorial tutorial, JSONNode stateJSON)
    {
      List<string> tutorialKeys = new List<string>(stateJSON.Keys);
      Int32 stateIndex = tutorial.AddState();

      if (tutorialKeys.Contains(k_conditions)) {
        JSONArray conditions = stateJSON[k_conditions].AsArray;

        for (Int32 i = 0; i < conditions.Count; i++) {
          ITutorialCondition conditionEntry = CreateCondition(conditions[i]);

          if (conditionEntry != null) {
            tutorial.AddStateCondition(conditionEntry, stateIndex);
          }
        }

        tutorialKeys.Remove(k_conditions);
      }

      if (tutorialKeys.Contains(k_actions)) {
        JSONArray actions = stateJSON[k_actions].AsArray;

        for (Int32 i = 0; i < actions.Count; i++) {
          ITutorialAction actionEntry = CreateAction(actions[i]);

          if (actionEntry != null) {
            tutorial.AddStateAction(actionEntry, stateIndex);
          }
        }

        tutorialKeys.Remove(k_actions);
      }

      LogUnknownKeys(tutorial.Name, k_states, tutorialKeys);
    }

    private void LoadCompleteSegment(Tutorial tutorial, JSONNode completeJSON)
    {
      List<string> tutorialKeys = new List<string>(completeJSON.Keys);

      if (tutorialKeys.Contains(k_conditions)) {
        JSONArray conditions = completeJSON[k_conditions].AsArray;

        for (Int32 i = 0; i < conditions.Count; i++) {
          ITutorialCondition conditionEntry = CreateCondition(conditions[i]);

          if (conditionEntry != null) {
            tutorial.AddCompleteCondition(conditionEntry);
          }
        }

        tutorialKeys.Remove(k_conditions);
      }

      if (tutorialKeys.Contains(k_event)) {
        ITutorialEventListener eventEntry = CreateEventListener(completeJSON[k_event]);

        if (eventEntry != null) {
          tutorial.SetCompleteEventListener(eventEntry);
        }

        tutorialKeys.Remove(k_event);
      }

      if (tutorialKeys.Contains(k_actions)) {
        JSONArray actions = completeJSON[k_actions].AsArray;

        for (Int32 i = 0; i < actions.Count; i++) {
          ITutorialAction actionEntry = CreateAction(actions[i]);

          if (actionEntry != null) {
            tutorial.AddCompleteAction(actionEntry);
          }
        }

        tutorialKeys.Remove(k_actions);
      }

      LogUnknownKeys(tutorial.Name, k_complete, tutorialKeys);
    }

    /// <summary>
    /// Logs one error per leftover key, naming the tutorial and segment.
    /// </summary>
    private void LogUnknownKeys(string tutorialName, string segment, IEnumerable<string> unknownKeys)
    {
      foreach (var key in unknownKeys) {
        Debug.LogError(string.Format("Unknown key found in {0} ({1}): {2}", tutorialName, segment, key));
      }
    }

    /// <summary>
    /// Subclasses map a JSON node to a condition, event listener or action; returning null skips
    /// that node without an error.
    /// </summary>
    public abstract ITutorialCondition CreateCondition(JSONNode conditionJSON);
    public abstract ITutorialEventListener CreateEventListener(JSONNode eventListenerJSON);
    public abstract ITutorialAction CreateAction(JSONNode actionJSON);
  }
}
