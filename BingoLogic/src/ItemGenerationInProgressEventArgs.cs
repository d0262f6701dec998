/*
 * Carries progress data for card generation: the number of cards produced so far, fixed when the
 * object is built, and a Cancel flag that a handler can set. PdfGenerator creates one for each
 * card it places and raises ItemGenerated with it. It reads Cancel afterwards to decide whether to
 * stop rendering. The class is marked serializable, and its protected parameterless constructor
 * reports zero cards.
 */
namespace BingoLogic
{
	#region Using directives.
	// ----------------------------------------------------------------------

using System;

	// ----------------------------------------------------------------------
	#endregion

	/// <summary>
	/// Event args for generating items
	/// </summary>
	[Serializable()]
	public class ItemGenerationInProgressEventArgs : EventArgs
	{

	#region Declarations
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
	#endregion


	#region Construction
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
		// ----------------------------------------------------------------------

		protected ItemGenerationInProgressEventArgs()
			: this(0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the  class
		/// </summary>
		public ItemGenerationInProgressEventArgs(int pCardsGenerated)
		{
			// The field is readonly, so the count cannot change after this point.
			mCardsGenerated = pCardsGenerated;
		}

		// ----------------------------------------------------------------------
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
	#endregion


	#region Main document method
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
	#endregion

	#region Public properties
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
		// ----------------------------------------------------------------------

		public bool Cancel
		{
			// Starts false. A handler sets it to true, and the raiser reads it after the event
			// returns, so it only matters where the raiser checks it.
			get { return mCancel; }
			set { mCancel = value; }
		}
		public int CardsGenerated
		{
			get { return mCardsGenerated; }
		}

		// ----------------------------------------------------------------------
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
	#endregion

	#region Protected methods
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
	#endregion

	#region Supporting procedures
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
		// ----------------------------------------------------------------------

		/// <summary>
		/// Converts this instance to text ToString.
		/// </summary>
		public override string ToString()
		{
			// Example: a count of 5 with Cancel unset gives "Running: Generated 5 cards"; once
			// Cancel is true the prefix becomes "Cancelled".
			return string.Format("{0}: Generated {1} cards",
				Cancel ? "Cancelled" : "Running",
				CardsGenerated);
		}

		// ----------------------------------------------------------------------
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
	#endregion


	#region Private Variables.
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
		// ----------------------------------------------------------------------

		private bool mCancel;
		private readonly int mCardsGenerated;

		// ----------------------------------------------------------------------
	// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
	#endregion

	}


}
