/*
 * Shows a set of dialog choices as buttons in a list element and fires the chosen choice's action
 * when its input arrives. Each added DialogInput gets a matching DialogButton in the container, in
 * the same order, so one index addresses both. With directional input on, left and right move a
 * highlighted selection that wraps at the ends, and Continue fires the highlighted entry. Each
 * entry can also be fired directly by its own button name. Firing plays a sound, optionally calls
 * CloseAction, then runs the entry's action.
 */
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace PixelEngine
{
    public class DialogInputStack : UIElementWrapper
    {
        private ListUIElement inputContainer;
        private bool useDirectionalInput;

        public Action CloseAction { get; set; }

        private List<DialogInput> inputs = new List<DialogInput>();

        /// <summary>
        /// Index into both inputs and inputContainer.Children; it only matches when the container
        /// holds nothing but the buttons added by AddInput.
        /// </summary>
        private int selectedInput = 0;
        public DialogInputStack(ListUIElement inputContainer, bool useDirectionalInput, params DialogInput[] inputs)
        {
            this.inputContainer = inputContainer;
            this.useDirectionalInput = useDirectionalInput;
            Child = inputContainer;
            if (inputs != null)
            {
                foreach (DialogInput input in inputs)
                {
                    AddInput(input);
                }
            }
            
        }

        public void AddInput(DialogInput input)
        {
            inputs.Add(input);
            inputContainer.Children.Add(new DialogButton(input.ButtonName, input.Text));
            // Each addition resets the selection to the first button, so the last selection is not
            // kept across additions.
            SelectInput(0);
        }
        public void SelectInput(int pos)
        {
            // The bounds check skips unhighlighting when the old index no longer names a child.
            if (useDirectionalInput && selectedInput < inputContainer.Children.Count)
            {
                (inputContainer.Children[selectedInput] as DialogButton).SetHighlighted(false);
            }
            selectedInput = pos;
            // A single button is never highlighted, since there is nothing to choose between.
            if (useDirectionalInput && inputContainer.Children.Count>1)
            {
                (inputContainer.Children[pos] as DialogButton).SetHighlighted(true);
            }
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            if (useDirectionalInput)
            {
                if (inputContainer.Children.Count > 1)
                {
                    if (PixGameBase.InputManager.WasClicked("MenuLeft"))
                    {

                        // With 3 buttons and selection 0, Left gives -1, which wraps to 2; Right
                        // from 2 gives 3, which wraps to 0.
                        int newSelect = selectedInput - 1;
                        if (newSelect == -1)
                        {
                            newSelect = inputContainer.Children.Count - 1;
                        }
                        PixGame.Instance.PlaySound("MenuMove");
                        SelectInput(newSelect);
                    }
                    else if (PixGameBase.InputManager.WasClicked("MenuRight"))
                    {

                        int newSelect = selectedInput + 1;
                        if (newSelect == inputContainer.Children.Count)
                        {
                            newSelect = 0;
                        }
                        PixGame.Instance.PlaySound("MenuMove");
                        SelectInput(newSelect);
                    }
                }
                if (PixGameBase.InputManager.WasClicked("Continue"))
                {
                    if(inputs.Count > 0)
                    {
                        // Continue only fires an entry in directional mode, and only when at least
                        // one input exists.
                        DoAction(inputs[selectedInput]);
                        inputManager.ClearPressed();
                        // Returning after clearing the pressed state lets at most one entry fire
                        // per call.
                        return;
                    }
                }
            }
            foreach (DialogInput entry in inputs)
            {
                // Entries with WaitForRelease fire on release instead of on press; the first
                // matching entry in list order wins.
                bool isClicked = entry.WaitForRelease? inputManager.WasReleased(entry.ButtonName): inputManager.WasClicked(entry.ButtonName);
                if (isClicked)
                {
                    DoAction(entry);
                    inputManager.ClearPressed();
                    return;
                }

            }
            
        }

        private void DoAction(DialogInput input)
        {
            PixGame.Instance.PlaySound("MenuSelect");
            // CloseAction runs before the entry's own action.
            if(input.CloseOnInput)
                Exit();
            if (input.Action != null)
                input.Action();
        }

        protected virtual void Exit()
        {
            if (CloseAction != null)
            {
                CloseAction();
            }
        }
        public override void VisibilityChanged()
        {
            base.VisibilityChanged();
            // Becoming visible puts the highlight back on the first button.
            if (visible)
            {
                SelectInput(0);
            }
        }
    }
}
