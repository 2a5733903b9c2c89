/*
 * Game state that keeps its main UI inside a Dock and stacks modal popups on top of it. The Dock's
 * first child wraps Element, and each ShowPopup adds a stretched wrapper with a tinted background.
 * ShowPopup also pushes the popup as the active input element and records the wrapper on a stack.
 * ClosePopup undoes those steps in last-in, first-out order. Start makes the Dock the interface
 * root.
 */
using System.Collections.Generic;

namespace PixelEngine
{
	public class PopupGameState : UIGameState
	{
		private UIElementWrapper elementWrapper;
		private Dock dock;
		private PixImage popupNinePatch;
		/// <summary>
		/// Holds the background wrappers rather than the popups themselves, so ClosePopup removes
		/// exactly what ShowPopup added to the dock.
		/// </summary>
		private Stack<UIElement> popups = new Stack<UIElement>();
		/// <summary>
		/// Read once by the constructor, so reassigning it later affects only states constructed
		/// afterwards.
		/// </summary>
		public static PixColor DefaultPopupBackgroundColor = new PixColor(0, 0, 0, 0.75f);
        private PixColor popupBackgroundColor;
        public PixColor PopupBackgroundColor
        {
            get { return popupBackgroundColor; }
            set { popupBackgroundColor = value; }
        }

        private PixColor popupTextColor;
        public PixColor PopupTextColor
        {
            get { return popupTextColor; }
            set { popupTextColor = value; }
        }

        private float popupHorizontalPadding;
        public float PopupHorizontalPadding
        {
            get { return popupHorizontalPadding; }
            set { popupHorizontalPadding = value; }
        }

        private float popupVerticalPadding;
        public float PopupVerticalPadding
        {
            get { return popupVerticalPadding; }
            set { popupVerticalPadding = value; }
        }

		public override UIElement Element
		{
			get
			{
				return elementWrapper.Child;
			}

			// Swaps the content inside the existing wrapper, which stays the dock's first child
			// beneath any open popups. The flag requests a new layout pass.
			protected set
			{
				elementWrapper.Child = value;
				PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
			}
		}

		public PopupGameState()
			: this(PixUI.DefaultUnpressedNinePatch)
		{
		}

		public PopupGameState(PixImage popupNinePatch)
		{
			this.popupNinePatch = popupNinePatch;
			PopupBackgroundColor = DefaultPopupBackgroundColor;
            PopupTextColor = PixColor.White;
			dock = new Dock();
			elementWrapper = new UIElementWrapper()
			{
				HorizontalAlignment = EHorizontalAlignment.Stretch,
				VerticalAlignment = EVerticalAlignment.Stretch
			};
			dock.Children.Add(elementWrapper);
		}

		public override void Start()
		{
			base.Start();

			// Sets the dock, holding the content and any open popups, as the interface root.
			PixGame.Instance.UserInterface.RootUIElement = dock;
		}

		public void ShowContinuePopup(string text)
		{
			// Shows a single Continue button bound to the ContinueOrBack input, which closes the
			// popup when used.
			ShowPopup(text, new DialogInput() { Text = "Continue", ButtonName = "ContinueOrBack", CloseOnInput = true });
		}

        public void ShowPopup(string text, params DialogInput[] inputs)
        {
            ShowPopup(
                new TextBlock(text)
                {
                    TextColor = PopupTextColor,
                    HorizontalPadding = PopupHorizontalPadding,
                    VerticalPadding = PopupVerticalPadding
                },
                inputs);
        }

		public void ShowPopup(UIElement element, params DialogInput[] inputs)
		{
			var inputDialog = new InputDialog(popupNinePatch, element, inputs);
			inputDialog.CloseAction = ClosePopup;
			ShowPopup(inputDialog);
		}

		public void ShowPopup(UIElement popup)
		{
			// Keeps any CloseAction the caller already set; otherwise the dialog closes through
			// ClosePopup, which pops the stack.
			if (popup is InputDialog)
			{
				if ((popup as InputDialog).CloseAction == null)
				{
					(popup as InputDialog).CloseAction = ClosePopup;
				}
			}

			var itemWrapper = new UIElementWrapper()
			{
				BackgroundColor = PopupBackgroundColor,
				HorizontalAlignment = EHorizontalAlignment.Stretch,
				VerticalAlignment = EVerticalAlignment.Stretch
			};
            // Only horizontal padding is copied onto the popup here, not vertical padding.
            popup.HorizontalPadding = PopupHorizontalPadding;
			itemWrapper.Child = popup;

			// Added after the content wrapper, so the popup sits above it in the dock. The
			// active-input push pairs with the pop in ClosePopup.
			dock.Children.Add(itemWrapper);
            PixGame.Instance.UserInterface.PushActiveInputElement(popup);
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
            popups.Push(itemWrapper);
		}

		public void CloseAllPopups()
		{
			// Terminates because each ClosePopup call pops one wrapper while any remain.
			while (popups.Count > 0)
			{
				ClosePopup();
			}
		}

		public void ClosePopup()
		{
			// Does nothing when no popup is open, so extra calls leave the state unchanged.
			if (popups.Count > 0)
			{
                // Pressed state is cleared before input goes back to the element underneath.
                PixGameBase.InputManager.ClearPressed();

				PixGame.Instance.UserInterface.PopActiveInputElement();
				var nextOffUI = popups.Pop();
				dock.Children.Remove(nextOffUI);
			}
		}

	}
}
