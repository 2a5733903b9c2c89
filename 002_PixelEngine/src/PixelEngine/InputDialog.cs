/*
 * Builds a dialog from a nine-patch frame around a vertical stack, with the given content on top
 * and the inputs below it, laid out in a horizontal row by a DialogInputStack. CloseAction passes
 * straight through to that stack.
 */
using System;

namespace PixelEngine
{
    // A nine-patch holding the content above a row of choices.
    public class InputDialog : NinePatch
    {
        private DialogInputStack inputStack;

        public Action CloseAction
        {
            get { return inputStack.CloseAction; }
            set { inputStack.CloseAction = value; }
        }

        public InputDialog(PixImage ninePatch, UIElement content, params DialogInput[] inputs)
            : base(ninePatch)
        {
            inputStack = new DialogInputStack(new HorizontalStack(), true, inputs);
            VerticalStack stack = new VerticalStack();
            stack.Children.Add(content);
            stack.Children.Add(inputStack);
            Child = stack;
        }
    }
}
