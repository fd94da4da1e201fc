using System;

namespace Clue_CS2022
{
    // PENDING (compile stubs, to be replaced by the real members in their proper files)
    public partial class formClue_2022
    {
        void drawPlayerCards() { }
        void GameOver() { }
    }
}
