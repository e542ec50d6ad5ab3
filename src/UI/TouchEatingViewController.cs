using System;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// View Controller that vends The TouchEatingView, used for blocking interaction with the UI below
    /// Useage:
    /// Controller could live inside Unity game objects or anywhere logic wants to prevent UI interaction
    /// </summary>
    public class TouchEatingViewController
	{
		/// <summary>
		/// AboveUI puts the blocker on top of every view. BelowUI puts it at the bottom of the view
		/// stack.
		/// </summary>
		public enum Type
		{
			AboveUI,
			BelowUI
		}

		private Type _blockingType;

		public TouchEatingViewController(Type blockingType)
		{
			_blockingType = blockingType;
		}

		ReusableView _touchEatingView;

		bool _dismissed;

		/// <summary>
		/// Becomes true only when the ReuseOrCreate callback runs, not when Present is called.
		/// </summary>
		public bool IsViewShown
		{
			get
			{
				return _touchEatingView != null;
			}
		}

		public static void Present(TouchEatingViewController controller)
		{
			controller.ShowView();
		}

		private void ShowView()
		{
			_dismissed = false;
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("TouchEatingView", delegate (ReusableView reusableView)
			{
				_touchEatingView = reusableView;
				_touchEatingView.Show();
				if (_dismissed)
				{
					Dismiss();
					return;
				}

				switch (_blockingType)
				{
					case Type.AboveUI:
					ViewManagerRegistry.MainViewManager.MoveToTop(_touchEatingView.gameObject);
					break;
					
					case Type.BelowUI:
					ViewManagerRegistry.MainViewManager.MoveToBottom(_touchEatingView.gameObject);
					break;
				}
			});
		}

		public void Dismiss()
		{
			// Calling this before the view exists hides it as soon as it is made; a second call does
			// nothing. Setting the field to null keeps the second call from hiding the view again.
			_dismissed = true;
			if(IsViewShown)
			{
				_touchEatingView.Hide();
				_touchEatingView = null;
			}
		}
	}
}
