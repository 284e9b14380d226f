/*
 * Models a step's selection history as three shared immutable states: a never-selected state moves
 * to now-selected on Select; now-selected moves to was-selected on Unselect; was-selected returns
 * to now-selected on Select. Any other call returns the same state, so a step never goes back to
 * never-selected. For example, NeverSelected.Set(true).Set(false) yields WasSelected.
 */
namespace Nornetix.Core.Presentation.Common.ListOfSteps;

/// <summary>
/// Represents a selection state.
/// </summary>
public interface ISelectionState
{
   #region Fields

   /// <summary>
   /// The states are records with no fields, so any two instances of the same type compare equal.
   /// </summary>
   public static readonly ISelectionState NeverSelected = new NeverSelectedState();

   public static readonly ISelectionState WasSelected = new WasSelectedState();

   public static readonly ISelectionState NowSelected = new NowSelectedState();

   #endregion

   #region Other Members

   ISelectionState Select();
   ISelectionState Unselect();

   /// <summary>
   /// Set maps a boolean onto Select or Unselect, so setting the current value leaves the state
   /// unchanged.
   /// </summary>
   public ISelectionState Set(bool isSelected)
   {
      if (isSelected == false)
         return Unselect();

      return Select();
   }

   #endregion

   #region Nested type: NeverSelectedState

   public record NeverSelectedState : ISelectionState
   {
      public ISelectionState Select()
      {
         return NowSelected;
      }

      public ISelectionState Unselect()
      {
         return this;
      }
   }

   #endregion

   #region Nested type: NowSelectedState

   public record NowSelectedState : ISelectionState
   {
      public ISelectionState Select()
      {
         return this;
      }

      public ISelectionState Unselect()
      {
         return WasSelected;
      }
   }

   #endregion

   #region Nested type: WasSelectedState

   public record WasSelectedState : ISelectionState
   {
      public ISelectionState Select()
      {
         return NowSelected;
      }

      public ISelectionState Unselect()
      {
         return this;
      }
   }

   #endregion
}
