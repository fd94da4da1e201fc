/*
 * Names the six suspects; _numSuspects equals 6, their count.
 */
namespace Clue_CS2022
{
	public enum enuSuspects
	{
		MissScarlet,
		ColMustard,
		MrsWhite,
		RevGreen,
		MrsPeacock,
		ProfPlum,

		_numSuspects
	}
}
