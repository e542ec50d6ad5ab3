/*
 * Holds a stack of HUD display states on a ListenerStack; its top entry is the current state. The
 * stack's change callback is exposed through OnStackChanged. Push and Remove are ignored while the
 * static pause flag is set. Reset clears the stack, and the level-load handler calls Reset. State
 * is a fixed set of named instances that compare by reference; AllStates collects them through
 * reflection.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;

namespace Belsavel.Game 
{
    public class HUDStack : Singleton<HUDStack>
    {
        private ListenerStack<HUDStack.State> _stack = new ListenerStack<HUDStack.State>();

        // Flag to prevent all future state change calls. Used when transitioning to new scenes that should show a default state regardless of the old state.
        private static bool _isPaused = false;

        public static void Pause() 
        {
            _isPaused = true;
        }

        public static void Unpause() 
        {
            _isPaused = false;
        }

        /// <summary>
        /// The setter replaces the stack's callback; a subscriber's += reads through the getter,
        /// combines and writes back, so earlier subscribers are kept.
        /// </summary>
        public Action<ListenerStackActionType, int> OnStackChanged
        {
            get
            {
                return _stack.OnStackChanged;
            }
            set
            {
                _stack.OnStackChanged = value;
            }
        }

        public List<HUDStack.State> StateList
        {
            get
            {
                return _stack.ItemList;
            }
        }

        public HUDStack.State CurrentState
        {
            get
            {
                return _stack.Peek();
            }
        }

        #region State Class
        public class State
        {
            public static readonly HUDStack.State Idle = new HUDStack.State("Idle");
            public static readonly HUDStack.State Currency = new HUDStack.State("Currency");
            public static readonly HUDStack.State Neighbor = new HUDStack.State("Neighbor");
            public static readonly HUDStack.State Social = new HUDStack.State("Social");
            public static readonly HUDStack.State Hidden = new HUDStack.State("Hidden");
            public static readonly HUDStack.State CoinsExp = new HUDStack.State("CoinsExp");
            public static readonly HUDStack.State Edit = new HUDStack.State("Edit");
            public static readonly HUDStack.State XPCurrency = new HUDStack.State("XPCurrency");
            public static readonly HUDStack.State ExtraCurrency = new HUDStack.State("ExtraCurrency");
            public static readonly HUDStack.State ExtraCurrency1 = new HUDStack.State("ExtraCurrency1");
            public static readonly HUDStack.State ExtraCurrency2 = new HUDStack.State("ExtraCurrency2");
            public static readonly HUDStack.State ExtraCurrency3 = new HUDStack.State("ExtraCurrency3");
            public static readonly HUDStack.State ExtraCurrencyView = new HUDStack.State("ExtraCurrencyView");

            private readonly string _name;

            /// <summary>
            /// The constructor is private, so the only State instances are the static fields above.
            /// </summary>
            private State(string name)
            {
                _name = name;
            }

            private static List<HUDStack.State> _allStates = null;
            public static List<HUDStack.State> AllStates
            {
                get
                {
                    // Built once and cached. Reflection does not guarantee declaration order, so
                    // the list order should not be relied on.
                    if (_allStates == null)
                    {
                        _allStates = new List<HUDStack.State>();
                        System.Reflection.FieldInfo[] fieldInfoList = typeof(HUDStack.State).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                        foreach (var fieldInfo in fieldInfoList)
                        {
                            // Only fields of type State are kept, so any public static field of
                            // another type is left out.
                            if (fieldInfo.FieldType == typeof(HUDStack.State))
                            {
                                var state = (HUDStack.State)fieldInfo.GetValue(null);
                                _allStates.Add(state);
                            }
                        }
                    }
                    return _allStates;
                }
            }

            public override string ToString()
            {
                return _name;
            }
        }
        #endregion

        /// <summary>
        /// Clears the stack on a level load but leaves the static pause flag as it was.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            Reset();
        }

        public void Initialize(params HUDStack.State[] items)
        {
            _stack.Initialize(items);
        }

        public void Reset()
        {
            _stack.Clear();
        }

        public void Push(HUDStack.State item)
        {
            // Pushes made while paused are dropped, not queued.
            if (_isPaused == true) 
            {
                return;
            }

            _stack.Push(item);

            RefreshEditor();
        }

        public void Remove(HUDStack.State item)
        {
            if (_isPaused == true) 
            {
                return;
            }

            _stack.Remove(item);

            RefreshEditor();
        }

        private void RefreshEditor()
        {
        }
    }
}
