/*
 * Holds a sprite, an animation and a frame index. Next returns a new override one frame further
 * on, wrapping past the last frame.
 */
namespace SpriteEditor_2017
{
	public class classAnimation_Override
	{
		public classAnimation cAnimation = null ;
		public int FrameIndex = 0 ;
		public classSprite cSprite = null ;
		
		public classAnimation_Override (ref classSprite cSprite)
		{
			this.cSprite = cSprite ;
		}
		public classAnimation_Override Next ()
		{
			classAnimation_Override cReturn = new classAnimation_Override (ref cSprite) ;
			cReturn.cAnimation = this.cAnimation ;
			// With 4 frames, index 3 gives (3+1)%4 = 0. An empty frame list gives 0.
			cReturn.FrameIndex = cAnimation.lstFrames.Count > 0 ? (this.FrameIndex + 1)%cAnimation.lstFrames.Count : 0 ;

			return cReturn ;
		}
	}
}
