using System;
using LostConnectionModal.View;
using Translator;

namespace LostConnectionModal.Presentation
{
	/// <summary>
	/// Tells of an error; its button runs what the caller asked for.
	/// </summary>
	public class ErrorModalPresenter
	{
		private readonly ErrorModalView view;
		private Action onAccept = () => { };

		public ErrorModalPresenter(ErrorModalView view)
		{
			this.view = view;
			view.OnAcceptAction += () => onAccept();
		}

		public void Show(ErrorType errorType, Action onAccept)
		{
			this.onAccept = onAccept;
			view.Show(TranslatorService.Get(errorType.ToString().ToLower()));
		}

		public void Hide()
		{
			view.Desactivate();
		}
	}
}
