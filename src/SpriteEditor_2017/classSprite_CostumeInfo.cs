using System;
using System.Collections.Generic;
namespace SpriteEditor_2017
{
	/// <summary>
	/// Holds one costume of a sprite: its limbs by name in a tree and in order in a list, the root
	/// limb, and two drawing buffers that swap roles.
	/// </summary>
	public class classSprite_CostumeInfo
	{
		public string SpriteName = "spriteName" ;
		public string Name = "Default_Costume" ;
		public BinTree.classBinTree cBT_Limbs = new BinTree.classBinTree() ;
		public List<classSprite_Limb> lstLimbs = new List<classSprite_Limb>() ;
		public classSprite_Limb cLimb_Master = null ;
		//This is the "image data" to draw....we keep a current and an old copy to help out as we move throughing frames and trying to play one for the other...
		private classDrawData [] cDrawData = new classDrawData [2] ;
		private int intIndex = 0 ;

		public classSprite_CostumeInfo (string strSpriteName)
		{
			SpriteName = strSpriteName ;
			cDrawData [0] = new classDrawData () ;
			cDrawData [1] = new classDrawData () ;
		}

		public void moveData ()
		{
			// Toggles between 0 and 1, so the buffer that was current becomes old and the other
			// becomes current; the buffers themselves are not cleared.
			intIndex = (intIndex + 1)%2 ;
		}
		public classDrawData cDrawData_current
		{
			get{return cDrawData [intIndex] ;}
			set{cDrawData [intIndex] = value ;}
		}
		public classDrawData cDrawData_old
		{
			// Always the buffer that is not current; after moveData it returns what
			// cDrawData_current returned before.
			get{return cDrawData [(intIndex+1)%2] ;}
		}
		public void Limb_Rename (string strName_Old, string strName_New)
		{
			//Rename Limb...
			classSprite_Limb cLimb = (classSprite_Limb) cBT_Limbs.Search (strName_Old) ;

			//Exit Here If Limb Wasn't Found...
			if ( cLimb == null ) return ;
			// Only the limb's Name setter runs here, so a clash with an existing name leaves the
			// limb unchanged.
			cLimb.Name = strName_New ;
		}
		/// <summary>
		/// Deep copy in two passes: every limb is copied first, so the second pass can map each
		/// hinge slave to its copy by list index.
		/// </summary>
		public classSprite_CostumeInfo Copy ()
		{
			classSprite_CostumeInfo cReturn = new classSprite_CostumeInfo (SpriteName) ;
			//Copy All The Limb Data...
			for ( int i = 0 ; i < lstLimbs.Count ; i++ )
			{
				classSprite_Limb NewLimb = lstLimbs[i].Copy () ;
				object OBJLimb = NewLimb ;

				//Add Limb To Tree...
				cReturn.cBT_Limbs.Insert (ref OBJLimb, NewLimb.Name) ;
				//Reference New Costume Info...
				NewLimb.cCostumeInfo = cReturn ;
				cReturn.lstLimbs.Add (NewLimb) ;
			}

			//Copy All The Hinge Limb Data...
			for ( int i = 0 ; i < lstLimbs.Count ; i++ )
			{
				classSprite_Limb cLimbCopy = lstLimbs[i] ;
				// Relies on the copy's limb list having the same order as this costume's list,
				// which the first loop guarantees.
				classSprite_Limb cLimbCopyNEW = cReturn.lstLimbs[i] ;
				for ( int ii = 0 ; ii < cLimbCopy.lstHinge_Slaves.Count ; ii++ )
				{
					classSprite_Hinge cHingeCopy = cLimbCopy.lstHinge_Slaves[ii] ;
					// A slave that is null or not in this costume gets index -1, and its hinge is
					// not copied.
					int intIndex = cLimbCopy.lstHinge_Slaves[ii].Limb_Slave != null ?  //Find Limb Index
										lstLimbs.IndexOf (cLimbCopy.lstHinge_Slaves[ii].Limb_Slave) : -1 ;
					classSprite_Limb cLimbHinge_Slave = intIndex >= 0 ? cReturn.lstLimbs[intIndex] : null ;
					if ( cLimbHinge_Slave != null )
					{
						// Reuses the hinge object that the slave limb's own Copy produced, and
						// overwrites its contact values and both ends so it joins the copied
						// limbs.
						classSprite_Hinge cHingeCopyNEW = cLimbHinge_Slave.Hinge ;
						cHingeCopyNEW.Contact.Master.Radians = cHingeCopy.Contact.Master.Radians ;
						cHingeCopyNEW.Contact.Master.Magnitude = cHingeCopy.Contact.Master.Magnitude ;
						cHingeCopyNEW.Contact.Slave.Radians = cHingeCopy.Contact.Slave.Radians ;
						cHingeCopyNEW.Contact.Slave.Magnitude = cHingeCopy.Contact.Slave.Magnitude ;
						cHingeCopyNEW.Limb_Slave = cLimbHinge_Slave ;
						cHingeCopyNEW.Limb_Master = cLimbCopyNEW ;
						cLimbCopyNEW.lstHinge_Slaves.Add (cHingeCopyNEW) ;
					}
				}
			}

			//Set Master Limb Pointer...
			cReturn.cLimb_Master = (classSprite_Limb) cReturn.cBT_Limbs.Search (cLimb_Master.Name) ;

			return cReturn ;
		}
		/// <summary>
		/// Rebuilds this costume so its limbs follow the default costume's order; limbs it already
		/// has keep their data, missing ones are copied from the default, and limbs not in the
		/// default are dropped.
		/// </summary>
		public void MatchDefault (ref classSprite cSprite)
		{
			BinTree.classBinTree cBT_TempLimbs = new BinTree.classBinTree () ;

			lstLimbs.Clear () ;

			for ( int i = 0 ; i < cSprite.cCostumeInfo_Default.lstLimbs.Count ; i++ )
			{
				classSprite_Limb cDefaultLimb = cSprite.cCostumeInfo_Default.lstLimbs[i] ;
				classSprite_Limb cLimb_Current = (classSprite_Limb) cBT_Limbs.Search (cDefaultLimb.Name) ;

				//Copy default limb if Costume doesn't currently have the Limb defined..
				if ( cLimb_Current == null )
				{
					cLimb_Current = cDefaultLimb.Copy () ;
					cLimb_Current.cCostumeInfo = this ;
				}
				object objData = cLimb_Current ;
				cBT_TempLimbs.Insert (ref objData, cLimb_Current.Name) ;
				lstLimbs.Add (cLimb_Current) ;
			}

			//Replace Limb Tree...
			if ( cBT_Limbs != null ) cBT_Limbs = null ;
			// The tree is rebuilt from scratch so it ends up holding exactly the limbs in the new
			// list.
			cBT_Limbs = cBT_TempLimbs ;

			//Match Slave Hinges...
			for ( int i = 0 ; i < cSprite.cCostumeInfo_Default.lstLimbs.Count ; i++ )
			{
				classSprite_Limb cDefaultLimb = cSprite.cCostumeInfo_Default.lstLimbs[i] ;
				// lstLimbs was filled in the default's order above, so index i here is the same
				// limb as default index i.
				classSprite_Limb cLimb_Master = lstLimbs[i] ;
				List<classSprite_Hinge> lstHingeNEW = new List<classSprite_Hinge> () ;

				for ( int ii = 0 ; ii < cDefaultLimb.lstHinge_Slaves.Count ; ii++ )
				{
					classSprite_Hinge cDefaultHinge = cDefaultLimb.lstHinge_Slaves[ii] ;
					classSprite_Limb cSlave_Limb = cDefaultHinge.Limb_Slave ;
					classSprite_Limb cSlave_Current = (classSprite_Limb) cBT_Limbs.Search (cSlave_Limb.Name) ;

					//Now we need to search and link the slave limb and copy any hinge information...
					classSprite_Hinge cCostumeHinge = cLimb_Master.GetSlaveHinge (ref cSlave_Current) ;
					// An existing hinge between these two limbs is kept as it is; only a missing
					// one gets the default's contact values, copied so the costumes don't share
					// them.
					if ( cCostumeHinge == null )
					{
						//Create New Hinge Link...
						cCostumeHinge = new classSprite_Hinge (ref cSprite, ref cSlave_Current, ref cLimb_Master) ;
						cCostumeHinge.Contact.Master = cDefaultHinge.Contact.Master.Copy () ;
						cCostumeHinge.Contact.Slave = cDefaultHinge.Contact.Slave.Copy () ;
					}

					//Point to Hinge...
					cSlave_Current.Hinge = cCostumeHinge ;
					lstHingeNEW.Add (cCostumeHinge) ;
				}

				//Replace Slave List...
				cLimb_Master.lstHinge_Slaves = lstHingeNEW ;
			}
		}
		public class classDrawData
		{
			private System.Drawing.Bitmap _bmp ;
			public classAnimation_Frame cFrame ;
			public BinTree.classBinTree cBT_LimbPositions ;
			public classQuadTree cQT_LimbPositions ;					//For Rendering...
			public System.Drawing.Point ptTransition ;

			public System.Drawing.Bitmap bmp
			{
				get{return _bmp ;}
				set
				{
					// Assigning disposes the previous bitmap, even when the same bitmap is
					// assigned again.
					if ( _bmp != null ) _bmp.Dispose () ;
					_bmp = value ;
				}
			}
			/// <summary>
			/// The frame and position trees are shared with the source; the bitmap is copied, since
			/// the setter disposes the one it replaces, and the transition point is new.
			/// </summary>
			public classDrawData Copy ()
			{
				classDrawData cReturn = new classDrawData () ;
				cReturn.bmp = bmp != null ? new System.Drawing.Bitmap (bmp) : null ;
				cReturn.cBT_LimbPositions = cBT_LimbPositions ;		//***If we copy the ref, make sure to point draw ref to copy info...
				cReturn.cFrame = cFrame ;
				cReturn.cQT_LimbPositions = cQT_LimbPositions ;
				cReturn.ptTransition = new System.Drawing.Point (ptTransition.X, ptTransition.Y) ;
				
				return cReturn ;
			}
		}
	}
}
