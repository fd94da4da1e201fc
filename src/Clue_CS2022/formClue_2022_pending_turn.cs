using System;

namespace Clue_CS2022
{
    // PENDING (compile stubs, to be replaced by the real members in their proper files)
    public partial class formClue_2022
    {
        public void drawBoard() { }
        public void rollDie() { }
        void rollDie_animate() { }
        void rollDie_End() { }
        private void btnRollDie_Click(object sender, EventArgs e) { }
        private void btnEndTurn_Click(object sender, EventArgs e) { }
    }
}
