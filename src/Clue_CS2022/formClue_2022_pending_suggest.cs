using System;

namespace Clue_CS2022
{
    // PENDING (compile stubs, to be replaced by the real members in their proper files)
    public partial class formClue_2022
    {
        private void btnSuggestion_Click(object sender, EventArgs e) { }
        void Suggest() { }
        void DrawSuggestingSuspect() { }
        void DrawRespondingSuspect(enuSuspects eResponder) { }
    }
}
