/*
 * Names the six weapons; _numWeapons equals 6, their count.
 */
namespace Clue_CS2022
{
    public enum enuWeapons
    {
        Knife,
        Candlestick,
        Revolver,
        Rope,
        LeadPipe,
        Wrench,

        _numWeapons
    }
}
