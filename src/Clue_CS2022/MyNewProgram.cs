/*
 * Starts the Windows Forms message loop on a new formClue_2022, and declares the game's
 * enumerations for directions, animation modes, buttons, card kinds and cards, card-dealing steps,
 * floor cells, AI levels and the limbs and moves of a jointed figure. Each member's value follows
 * its declaration order from zero, so a trailing _num member equals the count of the members
 * before it.
 */
using System.Windows.Forms;

namespace Clue_CS2022
{
	static class MyNewProgram
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread for COM-based features
		/// such as the clipboard and drag-and-drop.
		/// </summary>
		[System.STAThread]
		static void Main()
		{
			Application.Run(new formClue_2022());
		}
	}

	/// <summary>
	/// secretPassage follows the four compass directions, so it has the value 4.
	/// </summary>
	public enum enuDir {north, east, south, west, secretPassage};

	public enum enuAnimationTypeStack { Suggestion, Wildlife, Accuse }

	/// <summary>
	/// _numButtons is 4, the number of buttons listed before it.
	/// </summary>
	public enum enuButtons
	{
		MakeSuggestion_Cancel, MakeSuggestion_Ok, RespondToSuggestion_Ok, MouseOver, _numButtons
	}

	public enum enuAccuseAnimationMode
	{
		endAccusation, drawAccusation, prepareToShowCards, showCards, hideCards, retractCards, withdrawAccusingSuspect, showNewspaper
	}

	public enum enuDealCardsMode
	{
		getReady, SortCardsIntotypes, gatherTypes
		, spreadWeaponCardsFaceUp, flipWeaponcards, shuffleWeaponCards, gatherFaceDownWeapons
		, spreadWeapondsCardsFaceDown, selectWeapon, gatherFaceDownWeapons_LessMurderWeapon
		, spreadSuspectCardsFaceUp, flipSuspectcards, shuffleSuspectCards, gatherFaceDownSuspects
		, spreadSuspectdsCardsFaceDown, selectSuspect, gatherFaceDownSuspects_LessMurderSuspect
		, spreadRoomCardsFaceUp, flipRoomcards, shuffleRoomCards, gatherFaceDownRooms
		, spreadRoomdsCardsFaceDown, selectRoom, gatherFaceDownRooms_LessMurderRoom
		, shuffleCards, joinCardsAfterShuffle, dealToPlayers, moveMurderCardsToCenter, endDealCardsAnimation
	}

	public enum enuCardType { weapon, room, Suspect, _numCardTypes }

	enum enuBettyBoop_Animations
	{
		/// <summary>
		/// Sixteen moves come in left and right pairs, so _numAnimations is 16.
		/// </summary>
		Boxing_Left, Boxing_Right, Cross_Left, Cross_Right, FrontStep_Left, FrontStep_Right, Jab_Left, Jab_Right, Kick_Axe_Left, Kick_Axe_Right, kick_backFoot_Left, kick_backFoot_Right, Stand_Left, Stand_Right, Walk_Left, Walk_Right, _numAnimations
	}

	enum enuBettyBoop_Limbs
	{
		/// <summary>
		/// _numBettyBoopLimbs is 20, one past Skirt_Extra's index of 19.
		/// </summary>
		MasterLimb, Crane, Crane_Axis, Torso_bottom,
		Thigh_Left, Shin_Left, Foot_Left,
		Thigh_Right, Shin_Right, Foot_Right, Torso_Top,
		Arm_Left, Forearm_Left, Hand_Left,
		Arm_Right, Forearm_Right, Hand_Right, Head, Skirt_Front, SkirtFront_Extra, _numBettyBoopLimbs
	}

	public enum enuFloor { tile, room, door, invalid }

	public enum enuAILevel { stupid, dull, average, bright, genius, _numAILevels}

	/// <summary>
	/// Six suspects, six weapons and nine rooms make _numCards equal to 21. Unknown and NoCardShown
	/// are declared after it, so their values, 22 and 23, lie outside the 0 to 20 card range.
	/// </summary>
	public enum enuCards
	{
		MissScarlet, ColMustard, MrsWhite, RevGreen, MrsPeacock, ProfPlum, Knife, Candlestick,
		Revolver, Rope, LeadPipe, Wrench, Study, Hall, Lounge, DiningRoom, Kitchen, BallRoom,
		Conservatory, BilliardRoom, Library, _numCards, Unknown, NoCardShown
	}
}
