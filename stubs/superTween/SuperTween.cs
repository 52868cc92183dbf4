// Stand-in for superTween.SuperTween (a small Unity utility library): only NextFrameCall, which
// the game calls, runs an action once on the next UnityEngine.Host.Frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace superTween
{
    public class SuperTween
    {
        private static SuperTween _instance;

        public static SuperTween Instance
        {
            get { return _instance ?? (_instance = new SuperTween()); }
        }

        private List<Action> _next = new List<Action>();

        private SuperTween()
        {
            Host.Frame += OnFrame;
        }

        private void OnFrame()
        {
            if (_next.Count == 0)
            {
                return;
            }
            var actions = _next;
            _next = new List<Action>();
            foreach (var action in actions)
            {
                action();
            }
        }

        /// <summary>
        /// Runs the action once on the next frame.
        /// </summary>
        public void NextFrameCall(Action action)
        {
            _next.Add(action);
        }
    }
}
