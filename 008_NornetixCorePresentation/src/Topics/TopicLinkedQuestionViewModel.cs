/*
 * Wraps one question linked from a topic and creates the question view model once the data
 * arrives. SetPayload can run first to restore saved question state, and SetQuestion then passes
 * that state on when it builds the model. GetPayload captures the identifier and the model's own
 * payload for the next restore. Questions the user cannot open carry an error, which is turned
 * into a localized message. Start and destroy are passed on to the model when it exists.
 */
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Common;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Maps;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.Core.Presentation.Search;
using GalaSoft.MvvmLight.Command;

namespace Nornetix.Core.Presentation.Topics
{
	public class TopicLinkedQuestionViewModel : ViewModel, IHasTypedPayload
	{
		private BusinessLogic.QBank.LinkedQuestion _linkedQuestion;
		private TopicQuestionViewModel _model;

		/// <summary>
		/// Question state restored by SetPayload; it reaches the model only through a later
		/// SetQuestion.
		/// </summary>
		private IPayload state;

		public TopicLinkedQuestionViewModel( ObjectLink topic )
		{
			Topic = topic;
		}

		public ObjectLink Topic { get; }

		public bool IsLoaded { get; private set; }

		public int Identifier { get; private set; }

		public BusinessLogic.QBank.LinkedQuestion LinkedQuestion => _linkedQuestion;

		public bool Accessible => _linkedQuestion.Error == null;

		internal void SetQuestion( BusinessLogic.QBank.LinkedQuestion linkedQuestion )
		{
			_linkedQuestion = linkedQuestion;
			// A linked question that has an error but no question leaves the model null.
			_model = null;

			if( _linkedQuestion.Question != null )
			{
				_model = ViewModelFactory.Instance.Create<TopicQuestionViewModel>();
				_model.Initialize( _linkedQuestion.Question , state );
			}

			// Starts the new model at once if this view model is already active; otherwise OnStart
			// does it later.
			if( IsActive )
				_model?.Start();

			// Replaces any identifier restored from a payload with the one from the loaded
			// question.
			Identifier = linkedQuestion.Identifier;
			IsLoaded = true;
			OnPropertyChanged( nameof( IsLoaded ) );
		}

		protected override void OnStart() => _model?.Start();

		protected override void OnDestroy() => _model?.Destroy();

		public string GetAccessErrorMessage()
		{
			var error = _linkedQuestion.Error;
			if( error == null ) return null;

			// A message supplied with the error takes priority over the mapping by code.
			if( !string.IsNullOrEmpty( error.Message ) ) return error.Message;

			return GetErrorMessage( error.Code );
		}

		static private string GetErrorMessage( string errorCode )
		{
			// Both NBS codes share one text, and any other code, including null, gets the generic
			// text.
			switch( errorCode )
			{
				case "NO_VC_QUESTION_ACCESS":
					return Infrastructure.Localization.Localizer.Localize( "VC_Question_AccessDenied" );

				case "NO_NBS_QUESTION_ACCESS":
				case "NO_NBS_QUESTION_OUT_OF_TEST_ACCESS":
					return Infrastructure.Localization.Localizer.Localize( "NBS_Question_AccessDenied" );

				default:
					return Infrastructure.Localization.Localizer.Localize( "Question_AccessDenied" );
			}
		}

		public QuestionViewModel GetQuestion()
		{
			// Loading is checked before access, so a call made before SetQuestion reports the
			// loading error.
			if( !IsLoaded ) throw new InvalidOperationException( "Ensure to load model first." );
			if( !Accessible ) throw new InvalidOperationException( "Question is not accessible" );

			return _model;
		}

		public IPayload GetPayload()
		{
			// QuestionState is null when no question model was created.
			return new Payload
			{
				Identifier = Identifier,
				QuestionState = _model?.GetPayload()
			};
		}

		public void SetPayload( IPayload payload )
		{
			// The payload must be one this class produced, or the cast throws.
			var pl = (Payload) payload;
			Identifier = pl.Identifier;
			state = pl.QuestionState;
		}

		class Payload : IPayload
		{
			public int Identifier { get; set; }
			public IPayload QuestionState { get; set; }
		}
	}
}
