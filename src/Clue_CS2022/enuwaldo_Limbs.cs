/*
 * Names Waldo's limbs, seventeen entries from MasterLimb to foot_right, so _numwaldoLimbs equals
 * 17.
 */
namespace Clue_CS2022
{
	enum enuwaldo_Limbs
	{
		MasterLimb,
		masterlimb,
		torso,
		head,
		arm_left,
		forearm_left,
		hand_left,
		arm_right,
		forearm_right,
		hand_right,
		hips,
		leg_left,
		shin_left,
		foot_left,
		Leg_right,
		shin_right,
		foot_right,

		_numwaldoLimbs

	}
}
