using System;
using System.Drawing;
using System.Windows.Forms;

namespace Clue_CS2022
{

	public partial class formClue_2022 : Form
	{
		/// <summary>
		/// Pushes the saved flags onto the buttons again, for example after the controls have been
		/// rebuilt.
		/// </summary>
		private void setButtonsEnabled()
		{
			_btnAccuse.Enabled = AccuseButtonEnabled;
			_btnEndTurn.Enabled = EndTurnButtonEnabled;
			_btnRollDie.Enabled = RollDieButtonEnabled;
			_btnSuggest.Enabled = SuggestButtonEnabled;

		}  //	private void setButtonsEnabled( )

		/// <summary>
		/// Each setter stores the flag and updates the button in one step, so the two never drift
		/// apart.
		/// </summary>
		public bool SuggestButtonEnabled
		{
			get { return _bolSuggestButtonEnabled;}
			set { _bolSuggestButtonEnabled = value; _btnSuggest.Enabled = value; }
		}
		
		public bool AccuseButtonEnabled
		{
			get { return _bolAccuseButtonEnabled;}
			set { _bolAccuseButtonEnabled = value; _btnAccuse.Enabled = value; }
		}

		public bool EndTurnButtonEnabled
		{
			get{ return _bolEndTurnButtonEnabled; }
			set { _bolEndTurnButtonEnabled = value; _btnEndTurn.Enabled = value; }
		}

		public bool RollDieButtonEnabled
		{
			get { return _bolRollDieButtonEnabled; }
			set { _bolRollDieButtonEnabled = value; _btnRollDie.Enabled = value; }
		}
		

		private void initResponseBubble()
		{
			// The response bubble is the suggestion bubble scaled to 400x120 and mirrored across,
			// so it points the other way.
			bmpResponseBubble = new Bitmap( bmpSuggestionBubble, new Size( 400, 120 ) );
			bmpResponseBubble.RotateFlip( RotateFlipType.RotateNoneFlipX );
			bmpResponseBubble.MakeTransparent();
		}//	private void initResponseBubble( )
		
		
    		/// <summary>
    		/// The human player has chosen to show no card. That is passed on as the response from
    		/// the player's own suspect.
    		/// </summary>
    		private void PlayerChoosesCardToShowBannerClick()
		{
			autoProceedEnabled = false;
			
			picBoard.Image = bmpSuggestionBoard;
			picBoard.Refresh();
	
			eMode = enuMode.respondToSuggestion;
			
			ProveSuggestion_ReceiveResponse( getPlayerSuspect().eName, enuCards.NoCardShown );
		}

		public void btnMakeSuggestion_OK_click( )
		{
			autoProceedEnabled = false;

			cLibPicTraySuspects.Visible = false;
			cLibPicTrayWeapons.Visible = false;
			
			// This mode is set and then at once replaced by the summon animation mode. Only the
			// later value lasts.
			eMode = enuMode.respondToSuggestion;
			
			cButtons[(int)enuButtons.MakeSuggestion_Ok].erase( );
			cButtons[(int)enuButtons.MakeSuggestion_Cancel].erase( );
			
			eMode = enuMode.animateSummonSuspect;
		}

		private void btnMakeSuggestion_Cancel_click( )
		{
			cSuspects[intSuspectTurn].bolCanSuggest = true;
			
			cLibPicTraySuspects.Visible = false;
			cLibPicTrayWeapons.Visible = false;
			
			SuggestButtonEnabled = true;
			
			eMode = enuMode.playerTurnIdle;
			drawBoard( );
			
		}

		/// <summary>
		/// Steps through the other suspects one at a time until six have been checked. After that,
		/// control returns to the human player, or to the computer suspect's remaining turn.
		/// </summary>
		private void btnRespondSuggestion_OK_click()
		{
			autoProceedEnabled = false;

			if( cSuggestionAnimation.intProveSuggestionCycleCounter < 6 )
				ProveSuggestion_CycleThroughSuspects();
			else
			{
				drawBoard( );
				
				if( cSuspects[intSuspectTurn].bolPlayerControlled == true )
					eMode = enuMode.playerTurnIdle;
				else
				{
					if( cSuspects[intSuspectTurn].bolMustMove == true )
					{
						eMode = enuMode.AISuggestionComplete;
						cSuspects[intSuspectTurn].playTurn();
					}
					else 
					{
						eMode = enuMode.endTurn;
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when a click has been fully handled here, so the caller must not also
		/// treat it as a board click. Slot 3 of cButtons holds the button currently under the
		/// mouse, not a fixed button.
		/// </summary>
		private bool buttonPressed()  //	returns true if a button was clicked
		{	//	Check for a mouse click in a status window/text box that needs to be cleared, or is used for user input
			if( eMode == enuMode.playerChoosesCardToShow )  //	if yes, then the mouse is over the correct text box
			{	//	if the user clicks a certain text box while the play is selecting a card to show,
				//	 which has text box highlighting indicating they can select a card based on a "suggestion"

				if( ptMousePos.X > recBannerButton.Left && ptMousePos.X < recBannerButton.Left + recBannerButton.Width )
					if( ptMousePos.Y > recBannerButton.Top && ptMousePos.Y < recBannerButton.Top + recBannerButton.Height )
					{
						// When response buttons are showing, the player has to pick a card with
						// them. A click on the banner is then ignored.
						if( btnPlayerResponse[0].Visible == true )
							return false;
						//	draw bubble and display bubble text
						PlayerChoosesCardToShowBannerClick( );
						return true;
					}
			}

			// With nothing under the mouse there is no button click to handle.
			if( cButtons[(int)enuButtons.MouseOver] == null )	//	no mouse event
				return false;
				
			//	 Check to see if OK or Cancel button is clicked	(only used during a "Suggest", not a "response to a suggestion")
			switch( eMode )
			{					
				case enuMode.Suggest:
					// The click is matched by reference against the button under the mouse. It
					// only counts when that button is the one for the current mode.
					if( cButtons[(int)enuButtons.MouseOver] != null && cButtons[(int)enuButtons.MakeSuggestion_Ok] != null && cButtons[(int)enuButtons.MakeSuggestion_Ok] == cButtons[(int)enuButtons.MouseOver] )
					{
						btnMakeSuggestion_OK_click();
						return true;
					}
					else if( cButtons[(int)enuButtons.MouseOver] != null && cButtons[(int)enuButtons.MakeSuggestion_Cancel] != null && cButtons[(int)enuButtons.MakeSuggestion_Cancel] == cButtons[(int)enuButtons.MouseOver] && cSuspects[intSuspectTurn].bolPlayerControlled == true )
					{
						btnMakeSuggestion_Cancel_click();
						return true;
					}
				break;

				case enuMode.respondToSuggestion:
					if( cButtons[(int)enuButtons.MouseOver] != null && cButtons[(int)enuButtons.RespondToSuggestion_Ok] != null && cButtons[(int)enuButtons.RespondToSuggestion_Ok] == cButtons[(int)enuButtons.MouseOver] )
					{
						btnRespondSuggestion_OK_click();
						return true;
					}
				break;
			}//	switch
			return false;
		}//	private bool buttonPressed()
		

		private void pic_MouseClick(object sender, MouseEventArgs e)
		{
			// While the allowable moves are shown, board clicks are ignored on a computer
			// suspect's turn or outside the board. All clicks are also ignored during an animation
			// and before initialization.
			if( 
					(
						(
							!(	eMode == enuMode.showAllowableMoves &&	!cSuspects[intSuspectTurn].bolPlayerControlled	)
						) 
						&&
						(
							!(	eMode == enuMode.showAllowableMoves &&	!validTile( ptMouseTile )	)
						)
					)
					&&	! bolDisableMouseClickBoard																			
				&&	bolInit																										
			)
				picMouseClick( sender, e );
		}

		public void picMouseClick(object sender, MouseEventArgs e)
		{
			if( !bolInit )
				return;
			
			// A click while cards are being dealt only asks the deal animation to stop. It is not
			// treated as a move.
			if( eMode == enuMode.dealCards || eMode == enuMode.idle )
			{	//	we need to skip cards dealing
				cAnimateDealCards.bolQuitAnimation = true;
				return;
			}
						
			if( buttonPressed() )
					return;
				
				setPtMouseTile( e.X, e.Y );
			
			if( !validTile( ptMouseTile ) )	//	mouse click outside of gameboard
				return;
			
			// Clicks are turned off before the move starts and turned back on when the animation
			// finishes. A second click cannot start another move partway through.
			bolDisableMouseClickBoard = true;
			
			classSuspect cSus = cSuspects[intSuspectTurn];
			
			if( cSus.cSEAllowableMoves[ptMouseTile.X,ptMouseTile.Y] != null )	//	user clicked on a valid destination tile
			{
				if( 														classSuspect.cFloor[ptMouseTile.X,ptMouseTile.Y].eType == enuFloor.door 
					&&				classSuspect.cFloor[ptMouseTile.X,ptMouseTile.Y].dirDoor == enuDir.secretPassage 
				)
				{	//	mouse clicked on a valid destination tile graphic, 
					//	and the mouse clicked destination tile is a secret passage
					eMode = enuMode.animateSecretPassage;
					bolDisableMouseClickBoard = false;
				}
				else
				{	//	process this mouse click targetting a valid publicly accessible destination 
					//	tile graphic displayed on the gameboard, while the user has the "Move" mode
					//	initialized.
					RollDieButtonEnabled = false;	//disable Roll Dice button
					EndTurnButtonEnabled = true;
					// A suspect still on its start point is first placed on its first board tile,
					// so the path is traced from a real tile.
					if( cSus.eRoom == enuRooms.start )
					{	//	Let the suspect leave their starting point/tile
						cSus.eRoom = enuRooms.tiles;
						cSus.ptTile = cSus.ptFirstTile;
					}
					
					//	record the suspect's path to their new position
					cMoveAnimationInfo.strPath = "";
					
					classSearchElement cSE = cSus.cSEAllowableMoves[ptMouseTile.X,ptMouseTile.Y];
					classRoom cRoom = null;
					// The room is looked up only when eRoom is below the tiles value, which marks
					// a real room.
					if( cSus.eRoom < enuRooms.tiles )
						cRoom = cRooms[(int)cSus.eRoom];
					// Starts at the suspect's current tile and is overwritten on each step back.
					// When the suspect starts in a room, it ends on the door tile the path leaves
					// through, and that door tile becomes the animation's starting tile.
					Point ptPreviousTile = cSus.ptTile;	//	include previous tile just incase a suspect only needs to move 
					//		into a room tile, then move directly to the same door coordinate they came from
					//		due to entering a door tile on the individual suspect pathway for that turn.
					//		This prevents them from staying in that room when they should have left
					//		due to the movement from them exiting the one door and reentering in that same door
					
					while( cSE != null && (
											!(	cSus.eRoom != enuRooms.tiles ||	cSE == cSus.cSEAllowableMoves[cSus.ptTile.X,cSus.ptTile.Y] )
						||	( 	cSus.eRoom < enuRooms.tiles		&&		!RoomDoor(ref cRoom, cSE.pt)	)
						)
					)
					{   //	follow the suspect's path back from the player's mouse click, 
						//  which is the destinated tile chosen for the suspect to move to

						enuDir eDir = getOppDir(cSE.SrcDir);
						// The reverse direction is put at the front so the steps read from the
						// start tile out to the clicked tile.
						cMoveAnimationInfo.strPath = ((int)eDir).ToString() + cMoveAnimationInfo.strPath;
						ptPreviousTile = movePoint(cSE.pt,cSE.SrcDir);
						cSE = cSus.cSEAllowableMoves[ptPreviousTile.X,ptPreviousTile.Y];

					}
					// When the suspect started inside a room, the tile the walk back stopped on
					// becomes its position. The suspect is then treated as on the tiles, so the
					// animation starts from that door rather than from the room.
					if( cSus.eRoom < enuRooms.tiles )
					{
						cSus.ptTile = ptPreviousTile;
						cSus.eRoom = enuRooms.tiles;
					}
					
					eMode = enuMode.animateMove;
					
					cSus.resetAllowableMoves();
					drawBoard();	//  clear suspect allowable moves pathway tile graphics
					
					cMoveAnimationInfo.bmpAnimationBoard = new Bitmap(picBoard.Image);

					// Each board tile is 28 pixels square and offset 2 pixels inside its cell. The
					// piece's pixel position is therefore the board origin plus tile index times
					// 28, plus 2.
					cMoveAnimationInfo.ptImage = new Point(	ptBoardTL.X + cSus.ptTile.X * 28 + 2, ptBoardTL.Y + cSus.ptTile.Y * 28 + 2 );
					cMoveAnimationInfo.recPiece	= new Rectangle( cMoveAnimationInfo.ptImage.X, cMoveAnimationInfo.ptImage.Y, 28, 28 );
					cMoveAnimationInfo.ptMouseTile = ptMouseTile;
					startMoveAnimation();
				}
				
			}//	if( cSus.cSEAllowableMoves[ptMouseTile.X,ptMouseTile.Y] != null )
			else
				bolDisableMouseClickBoard = false;
			
		}//	public void picMouseClick(object sender, MouseEventArgs e)
		
		
		private void Pic_MouseMove(object sender, MouseEventArgs e)
		{
			if( !bolInit )
				return;
			
			if( bolDisableMouseClickBoard )
				return;

			ptMousePos = new Point( e.X, e.Y );
			setPtMouseTile( e.X, e.Y );
			
			// The button under the mouse is kept in slot 3 so click and wheel handlers can act on
			// it later.
			cButtons[(int)enuButtons.MouseOver] = getMouseOverButton( new Point( e.X, e.Y ) );

		}//	private void Pic_MouseMove( object sender, MouseEventArgs e )
		
		private void picBoard_MouseEnter( object sender, EventArgs e )
		{
			if( !bolInit )
				return;
			hideOptions();
		}//	private void picBoard_MouseEnter(object sender, EventArgs e)
		
		private void startMoveAnimation( )
		{
			cMoveAnimationInfo.intAnimationStep = 4;
			cMoveAnimationInfo.cSus = cSuspects[intSuspectTurn];
			eMode = enuMode.animateMove;
			
			moveStep();			
		}//	private void startMoveAnimation()


		/// <summary>
		/// Plays one frame per call and re-arms the delay timer, then returns. The timer calls back
		/// in until the path string is empty. A step counter below 4 means the piece is still
		/// partway across a tile. Each tile move is 4 frames of 7 pixels, which makes the 28-pixel
		/// tile width.
		/// </summary>
		private void moveStep()
		{
			enuDir eDir;
			string strDir;
			

			while( true )
			{
				if( cMoveAnimationInfo.intAnimationStep < 4 )
				{
					// Draws the plain board back over the piece's old rectangle, shifts the
					// rectangle by 7 pixels, and draws the piece again. Only the 28x28 area that
					// changed is repainted.
					using( Graphics g = Graphics.FromImage( cMoveAnimationInfo.bmpAnimationBoard ) )
					{
						g.DrawImage
						(	//	clear image
							bmpBoard
							,cMoveAnimationInfo.recPiece
							,cMoveAnimationInfo.recPiece
							,GraphicsUnit.Pixel
						);
					
						cMoveAnimationInfo.ptImage = new Point
						(	
							cMoveAnimationInfo.ptImage.X +	cMoveAnimationInfo.ptAnimationMove.X
							,cMoveAnimationInfo.ptImage.Y +	cMoveAnimationInfo.ptAnimationMove.Y
						);
						
						cMoveAnimationInfo.recPiece = new Rectangle
						(
							cMoveAnimationInfo.ptImage.X
							,cMoveAnimationInfo.ptImage.Y
							,28
							,28
						);
					
						g.DrawImage
						(
							bmpPieces[intSuspectTurn]
							,cMoveAnimationInfo.recPiece
							,new Rectangle( 0, 0, 28, 28 )
							,GraphicsUnit.Pixel
						);
						
						picBoard.Image = cMoveAnimationInfo.bmpAnimationBoard;
						
						picBoard.Refresh();

						cMoveAnimationInfo.intAnimationStep++;
					
						setDelayTimer( 40 );
					}
				
					// The return after each frame is what spreads the animation over timer ticks.
					// Looping straight on would draw every frame before the screen could update.
					return;
				}

				// A counter of 4 means the last tile is done. An empty path means the whole move
				// is finished, and control falls through to the end-of-move handling below.
				if( cMoveAnimationInfo.strPath.Length <= 0 )
					break;

					strDir = cMoveAnimationInfo.strPath.Substring(0,1);
					
					cMoveAnimationInfo.strPath = cMoveAnimationInfo.strPath.Substring(1);
					
					// Each character of the path is one enuDir value. Anything not north, east or
					// south moves the piece west.
					eDir = (enuDir)Convert.ToInt16(strDir);
					switch(eDir)
					{
						case enuDir.north:
							cMoveAnimationInfo.ptAnimationMove = new Point(0,-7);
						break;
						
						case enuDir.east:
							cMoveAnimationInfo.ptAnimationMove = new Point(7,0);
						break;
						
						case enuDir.south:
							cMoveAnimationInfo.ptAnimationMove = new Point(0,7);
						break;
						
						case enuDir.west:
						default:
							cMoveAnimationInfo.ptAnimationMove = new Point(-7,0);
						break;
					}//	switch(eDir)
					
					cMoveAnimationInfo.intAnimationStep = 0;		
			}//	while( true )
			
			// The suspect's final position is set straight from the clicked tile, not from the
			// pixels moved. Arriving on a door tile puts the suspect in that door's room.
			cMoveAnimationInfo.cSus.ptTile = cMoveAnimationInfo.ptMouseTile;	//	this is the final tile for the suspect's current movement animation
			if( classSuspect.cFloor[cMoveAnimationInfo.cSus.ptTile.X,cMoveAnimationInfo.cSus.ptTile.Y].eType == enuFloor.door )
			{
				cMoveAnimationInfo.cSus.eRoom = classSuspect.cFloor[cMoveAnimationInfo.cSus.ptTile.X,cMoveAnimationInfo.cSus.ptTile.Y].eRoom;
				// A suggestion is allowed only on entering a room, and only if none has been made
				// this turn. Ending on a plain tile always turns suggestions off.
				cMoveAnimationInfo.cSus.bolCanSuggest = cSuspects[intSuspectTurn].bolHasNotYetMadeASuggestionThisTurn;
				SuggestButtonEnabled = cSuspects[intSuspectTurn].bolHasNotYetMadeASuggestionThisTurn;
			}
			else
			{
				cMoveAnimationInfo.cSus.eRoom = enuRooms.tiles;
				cSuspects[intSuspectTurn].bolCanSuggest = false;
				SuggestButtonEnabled = false;
			}
			
			drawBoard();
			
			bolDisableMouseClickBoard = false;	//	time to advance the player's turn
			
			// Computer suspects go on with their turn right away. A human player is left idle with
			// End Turn and Accuse enabled.
			if( cMoveAnimationInfo.cSus.bolPlayerControlled == false )	
				cMoveAnimationInfo.cSus.playTurnAfterMove();
			else
			{
				EndTurnButtonEnabled = true;
				AccuseButtonEnabled = true;
				eMode = enuMode.playerTurnIdle;				
			}
				
		}//	private void moveStep()
		

		/// <summary>
		/// The secret passage animation has two halves of 12 steps each. The piece first goes from
		/// the start room to the midpoint, growing as it goes, then from the midpoint to the
		/// destination room, shrinking.
		/// </summary>
		private void initAnimateSecretPassage()
		{
			RollDieButtonEnabled = false;
			cAnimationSecretPassage.eRoom_End = cRooms[(int)cSuspects[intSuspectTurn].eRoom].oppositeCornerRoom();
			cAnimationSecretPassage.eRoom_Start = cSuspects[intSuspectTurn].eRoom;
			
			cAnimationSecretPassage.ptStart = getPieceGraphicPositionInRoom( (enuSuspects)intSuspectTurn, cSuspects[intSuspectTurn].eRoom);
			cAnimationSecretPassage.ptEnd	= getPieceGraphicPositionInRoom( (enuSuspects)intSuspectTurn, cAnimationSecretPassage.eRoom_End );

			cAnimationSecretPassage.intStepCounter = 0;
			cAnimationSecretPassage.bolMoveToCenterOfScreen = true;
			cAnimationSecretPassage.intMaxSteps = 12;

			// The midpoint lies half the straight-line distance along the angle from start to end.
			// For example, a start of (0,0) and an end of (300,400) give a distance of 500, halved
			// to 250, so the midpoint is (150,200).
			cAnimationSecretPassage.dblAngleBetweenPoints = PicTray.classMath.arcTan
			(
				cAnimationSecretPassage.ptEnd.X - cAnimationSecretPassage.ptStart.X
				,cAnimationSecretPassage.ptEnd.Y - cAnimationSecretPassage.ptStart.Y
			);
			cAnimationSecretPassage.dblDistanceBetweenPoints = Math.Sqrt( Math.Pow( cAnimationSecretPassage.ptEnd.X - cAnimationSecretPassage.ptStart.X, 2.0 ) + Math.Pow( cAnimationSecretPassage.ptEnd.Y - cAnimationSecretPassage.ptStart.Y, 2.0 ) );
			cAnimationSecretPassage.dblDistanceBetweenPoints /= 2.0;
			cAnimationSecretPassage.ptMidway = new Point
			(
				
				(int)( cAnimationSecretPassage.ptStart.X + cAnimationSecretPassage.dblDistanceBetweenPoints * Math.Cos( cAnimationSecretPassage.dblAngleBetweenPoints ) )
				,(int)( cAnimationSecretPassage.ptStart.Y + cAnimationSecretPassage.dblDistanceBetweenPoints * Math.Sin( cAnimationSecretPassage.dblAngleBetweenPoints ) )
				
			);
			
			cSuspects[intSuspectTurn].resetAllowableMoves();
			drawBoard();
			setDelayTimer( 40 );
		}//	private void initAnimateSecretPassage()


		private void AnimateSecretPassage()
		{
			SuggestButtonEnabled = true;
			
			cAnimationSecretPassage.intStepCounter++;
			
			if( cAnimationSecretPassage.intStepCounter < cAnimationSecretPassage.intMaxSteps )
			{
				Bitmap bmpImage = new Bitmap( bmpGameBoard );
				using(	Graphics g = Graphics.FromImage( bmpImage ) )
				{
					// This is the fraction of the current half already covered. It scales the
					// half-distance, so step 12 of 12 reaches the midpoint, or the end on the
					// second half.
					double dblFractionTraveled = ( (double)cAnimationSecretPassage.intStepCounter / (double)cAnimationSecretPassage.intMaxSteps );
					double dblDistanceTraveled = cAnimationSecretPassage.dblDistanceBetweenPoints * dblFractionTraveled;
					
					
					Point ptPos = new Point
					(
						(int)( cAnimationSecretPassage.ptStart.X + dblDistanceTraveled * Math.Cos( cAnimationSecretPassage.dblAngleBetweenPoints ) )
						,(int)( cAnimationSecretPassage.ptStart.Y + dblDistanceTraveled * Math.Sin( cAnimationSecretPassage.dblAngleBetweenPoints ) )	
					);

					// Suspect Graphic 
					
					int intWidth = bmpSuspects[0].Width - 35;	//	use any suspect as basis for suspect graphc width
			
					double dblFractionGrow = (double)cAnimationSecretPassage.intStepCounter / (double)cAnimationSecretPassage.intMaxSteps;
				
					if( cAnimationSecretPassage.bolMoveToCenterOfScreen == false )
					{
						dblFractionGrow = (double)(cAnimationSecretPassage.intMaxSteps - cAnimationSecretPassage.intStepCounter) / (double)cAnimationSecretPassage.intMaxSteps;
					}
					
					// The size is measured from the centre point, so the portrait stays centred on
					// its path while its size changes.
					Size sizeNew = new Size( (int)( intWidth * dblFractionGrow ) + 35, (int)( intWidth * dblFractionGrow ) + 35 );
						
					Point ptPlacement = new Point
					(
						ptPos.X - sizeNew.Width / 2
						,ptPos.Y  - sizeNew.Height / 2
					);
					
					Rectangle rectDest = new Rectangle( ptPlacement, sizeNew );
					
					Rectangle rectSource = new Rectangle( 0, 0, bmpSuspects[intSuspectTurn].Width, bmpSuspects[intSuspectTurn].Height );
					
					g.DrawImage
					(
						bmpSuspects[intSuspectTurn]
						,rectDest
						,rectSource
						,GraphicsUnit.Pixel
					);
					
				}//	using(	Graphics g = Graphics.FromImage( bmpImage ) )
				// The image replaced is the previous frame, or on the first frame the copy that
				// drawBoard showed; neither is held anywhere else.
				Image imgOld = picBoard.Image;
				picBoard.Image = bmpImage;
				if( imgOld != null )
					imgOld.Dispose();
				picBoard.Refresh();
				setDelayTimer( 40 );
			}
			else
			{
				// When the first half ends, the midpoint becomes the new start. The angle and
				// half-distance are kept, so the second half goes on along the same line to the
				// end point.
				if( cAnimationSecretPassage.bolMoveToCenterOfScreen )
				{	//	Prepare for second half of secret passage move
					cAnimationSecretPassage.ptStart					= cAnimationSecretPassage.ptMidway;
					cAnimationSecretPassage.intStepCounter			= 0;
					cAnimationSecretPassage.bolMoveToCenterOfScreen	= false;
					cAnimationSecretPassage.intMaxSteps				= 12;
					setDelayTimer( 40 );
				}
				else
				{	//	secret passage animation move is complete
					// The room changes only once the whole animation is done. Rolling is turned
					// off, and suggesting is turned on, because the suspect is now in a new room.
					cSuspects[intSuspectTurn].eRoom = cAnimationSecretPassage.eRoom_End;
					RollDieButtonEnabled = false;		//	after using the secret passage,
					SuggestButtonEnabled = cSuspects[intSuspectTurn].bolCanSuggest = true;	//	since they're in a new room
					EndTurnButtonEnabled = true;		//	they can't roll any more,	although a Suggestion is allowed
					
					bolDisableMouseClickBoard = false;
					eMode = enuMode.playerTurnIdle;
			
					// A computer suspect suggests at once and is marked as not needing to move
					// again. A human player is left idle to choose what to do.
					if( cSuspects[intSuspectTurn].bolPlayerControlled == false )
					{
						cSuspects[intSuspectTurn].bolMustMove = false;
						cSuspects[intSuspectTurn].makeSuggestion();
					}
					
					drawBoard();
				}
			}
		}//	private void AnimateSecretPassage()

		private classButton getMouseOverButton( Point ptMouse )
		{	//	a button is only highlighted if it's been drawn on the gameboard and it's valid for the current game mode
			
			// The search starts at MakeSuggestion_Cancel, so earlier slots, including slot 3, are
			// never tested. A button counts only if its mode is any or matches the current mode.
			// The old highlight is redrawn plain before the new one is lit.
			for( enuButtons eButtonID = enuButtons.MakeSuggestion_Cancel; eButtonID < enuButtons._numButtons; eButtonID++ )
			{	//	run through buttons created by this piece of software
				if( cButtons[(int)eButtonID] != null )
				{
					classButton cButton = cButtons[(int)eButtonID];
					
					if( ptMouse.X > cButton.pt.X && ptMouse.X < cButton.pt.X + cButton.sz.Width )
						if( ptMouse.Y > cButton.pt.Y && ptMouse.Y < cButton.pt.Y + cButton.sz.Height )
						{
							if( cButton.eMode == enuMode.any || cButton.eMode == eMode )
							{
								if( cButtons[(int)enuButtons.MouseOver] != cButton )
								{
									if( cButtons[(int)enuButtons.MouseOver] != null )
										cButtons[(int)enuButtons.MouseOver].draw();
									cButton.highlight();
								}
								return cButton;
							}			
						}//	if( ptMouse.X > cButton.pt.X && ptMouse.X < cButton.pt.X + cButton.sz.Width )
				}
			}
			if( cButtons[(int)enuButtons.MouseOver] != null )
				cButtons[(int)enuButtons.MouseOver].draw();
			return null;
		}//	private classButton getMouseOverButton( Point ptMouse )
		

		/// <summary>
		/// Lays out the form once at startup. The board and notebook sit side by side with 5 pixels
		/// between them. The control group fills the rest of the screen width, and the die box
		/// fills the space between the button panel and the Accuse button.
		/// </summary>
		private void PlaceControls()
		{	//	runs once at the start of the program
			this.Controls.Add(picBoard);
			picBoard.SizeMode = PictureBoxSizeMode.Normal;
			Bitmap bmpTemp = new Bitmap( bmpBoard.Width+5+bmpNotebook.Width
			                            , bmpBoard.Height);
			Bitmap bmpLogo = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.clue_logo);
			bmpLogo.MakeTransparent();
			Point ptLogo = new Point((bmpTemp.Width - bmpLogo.Width) /2,
			                         (bmpTemp.Height - bmpLogo.Height) /2);
			
			using(Graphics g = Graphics.FromImage(bmpTemp))
			{
				//draw board and notetable
				g.DrawImage(bmpBoard,
				            new Point(0,0));
				g.DrawImage(bmpNotebook, new Point(bmpBoard.Width+5,0));
				//draw clue logo
				g.DrawImage(bmpLogo,ptLogo);
			}//using(Graphics g = Graphics.FromImage(bmpTemp))

			this.Controls.Add(picPlayerCards);
			picPlayerCards.Visible = false;
			picBoard.Image = bmpTemp;
			picBoard.Location = new Point(0, 25);
			picBoard.Controls.Add(btnAccuse_Ok);
			
			pnlNotebook.Left = picBoard.Left
			+	the_Game_of_Clue_C__2022.Properties.Resources.ClueBoardMarble.Width
			+ 5;
			pnlNotebook.Top = picBoard.Top;
			
			grbControls.Location = new Point(pnlNotebook.Left+pnlNotebook.Width+5,picNotebook.Top);
			grbControls.Width = Screen.PrimaryScreen.WorkingArea.Width - grbControls.Left-10;
			grbControls.Height = picNotebook.Height;
			grbControls.Top = picBoard.Top;
			picBoard.Width = pnlNotebook.Left + 240;
			
			picBoard.Height = Screen.PrimaryScreen.WorkingArea.Height;

			picNotebook.BringToFront();
			
			bringControlsUpFront();

			picDieBox.Left = 5;
			picDieBox.Width = grbControls.Width - 10;

			pnlControls.Top = 25;
			pnlControls.Left = 5;
			pnlControls.Width = grbControls.Width - 10;
			_btnAccuse.Left = _btnSuggest.Left = _btnRollDie.Left= _btnEndTurn.Left = 5;
			_btnSuggest.Width = _btnRollDie.Width = _btnEndTurn.Width = pnlControls.Width - 10;
			//top down
			_btnSuggest.Top = 0;
			_btnRollDie.Top = _btnSuggest.Top+_btnSuggest.Height+5;
			_btnEndTurn.Top = _btnRollDie.Top+_btnRollDie.Height+5;
			
			pnlControls.Height = _btnEndTurn.Top+_btnEndTurn.Height+5;
		    
			//And now Accuse button
			_btnAccuse.Top = grbControls.Height-_btnAccuse.Height-5;
			_btnAccuse.Width = (grbControls.Width - 10);
			_btnAccuse.Left = 5;
			//ajust die box
			picDieBox.Top = pnlControls.Top+pnlControls.Height+5;
			picDieBox.Height = _btnAccuse.Top-picDieBox.Top-5;
		    
			picDieBox.Visible = true;
			btnChooseSuspect.BackColor = Color.Transparent;
			btnChooseSuspect.Click+=new EventHandler(btnChooseSuspect_Click);
			btnChooseSuspect.Visible = false;

			lblSizer.AutoSize = true;
			this.Controls.Add(lblSizer);
			lblSizer.Top = Screen.PrimaryScreen.WorkingArea.Height+10;
			lblSizer.Visible = true;
			
			//Events
			picBoard.MouseLeave+=new EventHandler(picBoard_MouseLeave);
			picBoard.MouseMove+=new MouseEventHandler(Pic_MouseMove);
			picBoard.MouseClick+=new MouseEventHandler(pic_MouseClick);
			picBoard.MouseEnter += new EventHandler(picBoard_MouseEnter);

			picNotebook.MouseLeave+=new EventHandler(picNotebook_MouseLeave);
			picNotebook.MouseMove+=new MouseEventHandler(picNotebook_MouseMove);
			picNotebook.MouseClick+=new MouseEventHandler(picNotebook_MouseClick);
			picNotebook.MouseWheel+=new MouseEventHandler(picNotebook_MouseWheel);
			
			grbSetAI.Left = (Screen.PrimaryScreen.WorkingArea.Width-grbSetAI.Width)/2;
			grbSetAI.Top = (Screen.PrimaryScreen.WorkingArea.Height-grbSetAI.Height)/2;
			grbSetAI.MouseClick+=new MouseEventHandler(grbSetAI_MouseClick);
			grbSetAI.MouseEnter += new EventHandler(grbSetAI_MouseEnter);

			grbSpeed.Left = (Screen.PrimaryScreen.WorkingArea.Width - grbSpeed.Width)/2;
			grbSpeed.Top = (Screen.PrimaryScreen.WorkingArea.Height-grbSpeed.Height)/2;
			grbSpeed.MouseEnter+=new EventHandler(grbSpeed_MouseEnter);
			chkSpeed_AutoProceed.CheckedChanged+=new EventHandler(chkSpeed_AutoProceed_CheckedChanged);
			chkSpeed_AutoProceed.Checked = true;
			hsbSpeed.ValueChanged+=new EventHandler(hsbSpeed_ValueChanged);

			this.Controls.Add(proBar);
			proBar.Top = ptLogo.Y + bmpLogo.Height+35;
			proBar.Width = (int)(Screen.PrimaryScreen.WorkingArea.Width*0.3);
			proBar.Left = (Screen.PrimaryScreen.WorkingArea.Width - proBar.Width)/2;
			proBar.BringToFront();
			proBar.Visible = false;

			//btnPlayerResponse
			for( int i = 0; i < btnPlayerResponse.Length; i++ )
			{
				btnPlayerResponse[i] = new Button();
				picBoard.Controls.Add( btnPlayerResponse[i] );
				btnPlayerResponse[i].Visible = false;
				btnPlayerResponse[i].Text = "";
				btnPlayerResponse[i].FlatStyle = FlatStyle.Flat;
				btnPlayerResponse[i].MouseClick+=new MouseEventHandler(btnPlayerResponse_Click);
			}

			this.Controls.Add(lblInitializing);
			lblInitializing.Text = "Initializing data";
			lblInitializing.BackColor=Color.Yellow;
			lblInitializing.AutoSize=true;
			lblInitializing.Left = (Screen.PrimaryScreen.WorkingArea.Width-lblInitializing.Width)/2;
			lblInitializing.Top= proBar.Top + proBar.Height+5;
			lblInitializing.Visible=true;
			lblInitializing.BringToFront();
			
			picBoard.BringToFront();
			proBar.BringToFront();
			lblInitializing.BringToFront();


			// The auto-proceed ticket is made once and stopped right away. autoProceedEnabled
			// reads and writes its AutoRepeat flag, so the ticket must exist before that property
			// is used.
			if( cEventTicket_AutoProceed == null )
			{	
				cEventTicket_AutoProceed = cEC.Ticket
				(	"AutoProceed", intBaseAutoProceedInterval, tmrAutoProceed_Tick	);
				
				cEventTicket_AutoProceed.quit();
			}

	}//private void PlaceControls()
		
		private bool autoProceedEnabled
		{
			get{ return cEventTicket_AutoProceed.AutoRepeat; }
			set{ cEventTicket_AutoProceed.AutoRepeat = value; }
		}
		
		private void grbSpeed_MouseEnter(object sender, EventArgs e)
		{
			bolHideOptions = true;
		}

		private void grbSetAI_MouseEnter(object sender, EventArgs e)
		{
			bolHideOptions = true;
		}
		
		/// <summary>
		/// The slider maps the delay factor in a straight line from 10.0 at value 0 down to 0.1 at
		/// Maximum. For example, with a Maximum of 99, the midpoint value of 49.5 gives about 5.05
		/// times the base interval.
		/// </summary>
		private void hsbSpeed_ValueChanged(object sender, EventArgs e)
		{
			double dblSlowestSpeedFactor	= 10.0; 
			double dblFastestSpeedFactor	= 0.1;
			double dblStepSize				= ( dblSlowestSpeedFactor - dblFastestSpeedFactor ) / (double)-hsbSpeed.Maximum;
			
			dblSpeedFactor = dblStepSize * (double)hsbSpeed.Value + dblSlowestSpeedFactor;
			
			cEventTicket_AutoProceed.Milliseconds_ConditionTestDelay = (int)( intBaseAutoProceedInterval * dblSpeedFactor );
		}

		private void chkSpeed_AutoProceed_CheckedChanged(object sender, EventArgs e)
		{
			bolAutoProceed = chkSpeed_AutoProceed.Checked;
		}
		
		private void grbSetAI_MouseClick(object sender, MouseEventArgs e)
		{
			enuSuspects eSuspect = getMouseOverAISuspect(new Point(e.X, e.Y));
			if(eSuspect != enuSuspects._numSuspects) 
			{
				classSuspect cSus = cSuspects[(int)eSuspect];
				cSus.eAILevel++;
				// Clicking a portrait moves that suspect's AI level on by one. It wraps from the
				// last level back to the first.
				cSus.eAILevel = (enuAILevel)((int)cSus.eAILevel % (int)enuAILevel._numAILevels);
				drawSuspectAILevel();
			}//if(eSuspect != enuSuspects._numSuspects) 
		}//private void grbSetAI_MouseClick(object sender, MouseEventArgs e)

		private void picNotebook_MouseWheel(object sender, MouseEventArgs e)
		{
			if( !bolInit )
				return;
			
			// The mouse wheel button change the note
			if( cMouseOverNote != null )
			{	//	possible values of enuNote notation:	( -1 + 4 ) % 4 == 3   //		( +1 ) % 4 == 0
				// Notes cycle through four symbols. Wheel up steps back one, with 4 added so the
				// result is never negative: from 0 this gives 3. Wheel down steps forward one and
				// wraps from 3 to 0.
				if(e.Delta > 0)
					cMouseOverNote.Note = (enuNote)( ( (int)cMouseOverNote.Note - 1 + (int)enuNote._numNotes ) % (int)enuNote._numNotes );
				else
					cMouseOverNote.Note = (enuNote)( ( (int)cMouseOverNote.Note + 1 ) % (int)enuNote._numNotes );
				cMouseOverNote.highlight();
			}
		}//	private void picNotebook_MouseWheel(object sender, MouseEventArgs e)
		
		private void picNotebook_MouseMove(object sender, MouseEventArgs e)
		{
			if( !bolInit )
				return;
			
			//this looks at what element of the note pad the mouse is over
			//	and it highlights the element it is over ( all elements are initially drawn )
			Point ptTemp = new Point(e.X, e.Y);
			// A row is matched first using column 0's Y range, then the columns in that row are
			// searched. Each note cell is 25 pixels square.
			for(enuCards eCardID = enuCards.MissScarlet; eCardID < enuCards._numCards; eCardID++)
			{
				if( ptTemp.Y > cPlayerNotes[0,(int)eCardID].pt.Y && ptTemp.Y < cPlayerNotes[0,(int)eCardID].pt.Y+25 )
				{
					for(enuSuspects eSuspectID = enuSuspects.MissScarlet; eSuspectID < enuSuspects._numSuspects; eSuspectID++)
					{	//	search through the note tile locations in this row to see if the mouse location x,y is on top of one of them
					
						if( ptTemp.X > cPlayerNotes[(int)eSuspectID,(int)eCardID].pt.X && ptTemp.X < cPlayerNotes[(int)eSuspectID,(int)eCardID].pt.X+25 )
						{	//mouse position is over note tile x,y						
							classNote tempNote = cPlayerNotes[(int)eSuspectID,(int)eCardID];
							
							if( cMouseOverNote != tempNote )
							{
								if(cMouseOverNote != null)
									cMouseOverNote.draw();
								tempNote.highlight();
								cMouseOverNote = tempNote;
							}

							return; //	mouse is located over the correct note tile already
						}//	if( ptTemp.X > cPlayerNotes[x][y].pt.X && ptTemp.X < cPlayerNotes[x][y].pt.X+25 )
					}
				}//	if( 
			}//	for( enuCards eCardID = enuCards.MissScarlet; eCardID < enuCards._numCards; eCardID++ )
			//	if the mouse is not over one of the note tiles
			if( cMouseOverNote != null )
				cMouseOverNote.draw();
			cMouseOverNote = null;

		}//	private void picNotebook_MouseMove()
		
		private void picNotebook_MouseClick(object sender, MouseEventArgs e)
		{
			if( !bolInit )
				return;
			
			//This checks when the notebook pad is clicked, which square the mouse is over and
			//advances that note to the next symbol in the noteImages array

			if( cMouseOverNote != null )
			{
				// A left click moves the note forward one symbol and a right click moves it back,
				// both wrapping over four symbols.
				if( e.Button == MouseButtons.Left)
					cMouseOverNote.Note = (enuNote)( ( (int)cMouseOverNote.Note+1 )
					                                % (int)enuNote._numNotes );
				else
					if( e.Button == MouseButtons.Right )
					cMouseOverNote.Note = (enuNote)( (  (int) cMouseOverNote.Note -1+(int)enuNote._numNotes )
					                                % (int)enuNote._numNotes  );
				cMouseOverNote.highlight();
			}
		}
		
		private void picNotebook_MouseLeave(object sender, EventArgs e)
		{
			
			if( !bolInit )
				return;
			if( cMouseOverNote != null )
				cMouseOverNote.draw();
			cMouseOverNote = null;
		}

		private void picBoard_MouseLeave(object sender, EventArgs e)
		{
			if( !bolInit )
				return;
			if( cButtons[(int)enuButtons.MouseOver] != null )
				cButtons[(int)enuButtons.MouseOver].draw();
			
		}
		
		/// <summary>
		/// The options panels close only after the mouse has entered one of them and then come back
		/// onto the board.
		/// </summary>
		private void hideOptions()
		{
			if(bolHideOptions)
			{
				grbSetAI.Visible=grbSpeed.Visible=false; //Hide the 'Set AI Levels' stuff when the mouse is not over these two picture boxes
				bolHideOptions=false;
			}
		}
		
		private void drawSuspectAILevel()
		{	//	draws creates an image on the fly
			//	and draws "AI" levels over the six portraits
			Font fntAILevel = new Font("Blackadder itc", 18);
			Bitmap bmpSetAI = new Bitmap( the_Game_of_Clue_C__2022.Properties.Resources.setAI );
			
			using(Graphics g = Graphics.FromImage(bmpSetAI))
			{	//	print the AI level in each of the six portrait images used to control AI skill levels
				for(enuSuspects eSuspect = enuSuspects.MissScarlet; eSuspect < enuSuspects._numSuspects; eSuspect++) 
				{
					Bitmap bmpAILevel = getTextImage( cSuspects[(int)eSuspect].eAILevel.ToString(), fntAILevel, Color.Black );

					g.DrawImage( bmpAILevel, ptSetAI[(int)eSuspect] );
					bmpAILevel.Dispose();
				}
			}
			// The previous background is the image this method made last time, held by nothing else.
			Image imgOld = grbSetAI.BackgroundImage;
			grbSetAI.BackgroundImage = bmpSetAI;
			if( imgOld != null )
				imgOld.Dispose();

		}//	private void drawSuspectAILevel()
		
	}//	public partial class formClue_2022 : Form

}//	namespace Clue_CS2022
