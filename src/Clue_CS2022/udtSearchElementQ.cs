/*
 * Holds two classSearchElement references, head and tail, the two ends of a search-element queue.
 */
namespace Clue_CS2022
{
	public struct udtSearchElementQ
	{
		public classSearchElement head;
		public classSearchElement tail;
	}
}
