using System;
using System.Drawing;
using System.Windows.Forms;
using Clue_CS2022;
using SpriteEditor_2017;
using Xunit;

namespace Clue.Tests
{
    public class IntroTests
    {
        [Fact]
        public void Introduction_GlassGoesFromStopToStop_AndPlaysTheSpriteUnderIt()
        {
            Game.Run(() =>
            {
                Game.Start();
                Assert.Equal(enuMode.animateIntroduction, Game.Mode);
                Game.Set("dblSpeedFactor", 0.01);
                classIntro_Animation cIntro = (classIntro_Animation)Game.Get("cAnimationIntro");

                // the glass slides in to its first stop, hovers, and sets off for the next
                Assert.True(Game.PumpUntil(() => cIntro.cMagnifyingGlass.ptPos == new Point(1092, 60), 60000), "the glass did not reach its first stop");
                Assert.True(Game.PumpUntil(() => cIntro.eMode == enuIntroAnimationMode.moveToRat, 10000), "the glass did not set off for the next stop");

                // each frame takes the last one's place in the picture box and lets it go; the intro's
                // own board, which every frame is copied from, stays
                PictureBox picBoard = (PictureBox)Game.Get("picBoard");
                Image imgFrame = picBoard.Image;
                Assert.NotSame(cIntro.bmpBoard, imgFrame);
                Assert.True(Game.PumpUntil(() => picBoard.Image != imgFrame, 10000), "the next frame was not shown");
                Assert.ThrowsAny<ArgumentException>(() => imgFrame.Width);
                Assert.Equal(cIntro.bmpBoard.Size, picBoard.Image.Size);

                // the glass at waldo's stop, held there
                classIntro_Animation_Sprites cWaldo = cIntro.lstSprites[(int)enuIntroAnimationSprites.waldo];
                cIntro.cMagnifyingGlass.ptPos = cWaldo.udrAniInfo.ptPos;
                Game.Set("eIntroMode", enuIntroAnimationMode.moveToWaldo);
                Assert.True(Game.PumpUntil(() => cIntro.bolInit, 10000));
                cIntro.cMagnifyingGlass.intHoverMax = int.MaxValue;

                // waldo is drawn under the lens, his frames run, and at the end of one he goes on to another animation
                classSpriteData cSD = cWaldo.cSpriteData;
                Assert.True(Game.PumpUntil(() => cSD.cAnimationData.cAnimation == cSD.cAnimationData.cSprite.lstAnimations[1], 30000), "waldo kept his first animation");
                Bitmap bmpBoard = (Bitmap)((PictureBox)Game.Get("picBoard")).Image;
                Assert.Equal(Color.Gray.ToArgb(), bmpBoard.GetPixel(cWaldo.udrAniInfo.ptPos.X / 3, cWaldo.udrAniInfo.ptPos.Y / 3).ToArgb());
            });
        }
    }
}
