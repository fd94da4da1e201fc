/*
 * Runs delayed callbacks on the UI thread from a static, time-ordered list of tickets. Ticket
 * builds a classEventTicket; setting its Ticks puts it in the shared list and flags the list for
 * sorting. A 25 ms Windows Forms timer pops every ticket that is due, runs its handler when its
 * condition holds, and then reschedules it if it auto-repeats or, if not, starts its successor
 * ticket. The timer switches itself off when the list is empty. A second, ten-second timer
 * rebuilds the main timer whenever no tick has been seen for ten seconds.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Wordinator
{
	public class classEventController
	{
		public delegate Boolean DelegateCondition ();	// returns true if condition met, else false
		public delegate void Delegate_Method (object obj);

		bool bolCapsLockState = false;
		int intLoopCounter = 0;

		/// <summary>
		/// All controller instances share the ticket list, the main timer and the restart timer,
		/// because these fields are static.
		/// </summary>
		private static List<classEventTicket> lstTickets = new List<classEventTicket>();
		private static System.Windows.Forms.Timer timer = null ;
		private static DateTime dt_LastTick = DateTime.Now;
		private static System.Windows.Forms.Timer tmrTimer_RestartTimer = new System.Windows.Forms.Timer ();

		public const Int64 lngTicksPerMilliSecond = 10000;
		classEventController cMyRef = null;

		object _tag = null;
		static int _intGraphicsRefreshLoopCounter = 0;
		classEventTicket _cTicketBeingHandled = null;

		/// <summary>
		/// A scheduled callback. Its due time is counted in DateTime ticks, which are 100 ns units.
		/// Building a ticket does not schedule it; setting Ticks does.
		/// </summary>
		public class classEventTicket
		{
			static int intID_Counter;

			/// <summary>
			/// When a ticket that does not auto-repeat is handled, this successor is rescheduled,
			/// which lets tickets run as a chain of steps.
			/// </summary>
			public classEventTicket EventTicket_FSM_Next { get; set; } = null;

			classEventController cEventController = null;
			EventHandler _eventHandler = null;
			DelegateCondition _Condition = null;
			bool bolAutoRepeat = false;
			string strName = "";
			/// <summary>
			/// IDs come from one static counter shared by all tickets, so each new ticket gets the
			/// next number.
			/// </summary>
			int _intID = intID_Counter ++ ;
			object _tag = null;
			bool bolQuit = false;
			bool bolDieAfterExecution = false;
			Int64 lngTicks = 0;
			Int64 lngTicks_ConditionTestDelay = 0;

			public classEventTicket (ref classEventController cEventController, string Name
			)
			{
				this.cEventController = cEventController;
				this.Name = Name;
			}

			public classEventTicket (ref classEventController cEventController
			)
			{
				this.cEventController = cEventController;

				this.Name = ID.ToString();
			}

			public EventHandler eventHandler
			{
				get { return _eventHandler; }
				set { _eventHandler = value; }
			}

			/// <summary>
			/// A ticket is taken out of the list before its handler runs, so this is false inside
			/// its own handler unless something reschedules it.
			/// </summary>
			public bool Valid
			{
				get { return lstTickets.Contains (this); }
			}

			public DelegateCondition Condition
			{
				get { return _Condition; }
				set { _Condition = value; }
			}

			public bool AutoRepeat
			{
				get { return bolAutoRepeat; }
				// Switching repeat off marks the ticket to quit. Switching it on schedules it
				// again at now plus the retry delay and clears Quit.
				set
				{
					if (bolAutoRepeat != value)
					{
						bolAutoRepeat = value;
						if (!bolAutoRepeat)
							Quit = true;
						else
							Reschedule();
					}
				}
			}

			/// <summary>
			/// A failed condition pushes the ticket forward by its retry delay instead of running
			/// it. Exceptions thrown by the handler are swallowed.
			/// </summary>
			public void ExecuteEvent ()	// condition test done at execute
			{
				if (Quit)
					return;

				if (Condition != null)	// if there is a condition...
				{
					if (!Condition.Invoke())
					{
						// reschedule for when condition is rechecked

						Reschedule();

						return;
					}
				}

				try
				{
					eventHandler.Invoke (this, new EventArgs ());
				}
				catch (System.Exception)
				{
				}
			}

			public void Reschedule ()
			{
				if (Ticks_ConditionTestDelay == 0)
					Ticks_ConditionTestDelay = Ticks_ConditionTestDelay;

				// Setting Ticks calls EventTicks_Changed, which adds the ticket to the list again
				// if it is missing and marks the list for sorting.
				Ticks = DateTime.Now.Ticks + Ticks_ConditionTestDelay;
				Quit = false;
			}

			public string Name
			{
				get { return strName; }
				set { strName = value; }
			}

			public int ID
			{
				get { return _intID; }
			}

			public object Tag
			{
				get { return _tag; }
				set { _tag = value; }
			}

			public Boolean Quit
			{
				get { return bolQuit; }
				set { bolQuit = value; }
			}

			public bool DieAfterExecution
			{
				get { return bolDieAfterExecution; }
				set { bolDieAfterExecution = value; }
			}

			public void quit ()
			{
				Quit = true;
				AutoRepeat = false;
			}

			/// <summary>
			/// The setter registers the ticket with its controller, so every change of due time is
			/// what puts a ticket into the list.
			/// </summary>
			public Int64 Ticks
			{
				get { return lngTicks; }
				set
				{
					lngTicks = value;
					cEventController.EventTicks_Changed (this, new EventArgs ());
				}
			}

			public Int64 Ticks_ConditionTestDelay
			{
				get { return lngTicks_ConditionTestDelay; }
				set { lngTicks_ConditionTestDelay = value; }
			}

			/// <summary>
			/// The delay is stored in ticks, at 10,000 per millisecond, so 250 ms is kept as
			/// 2,500,000 ticks. Reading it back divides by the same factor, which drops any part of
			/// a millisecond.
			/// </summary>
			public Int64 Milliseconds_ConditionTestDelay
			{
				get { return lngTicks_ConditionTestDelay / lngTicksPerMilliSecond; }
				set { lngTicks_ConditionTestDelay = lngTicksPerMilliSecond * value; }
			}
		}

		/// <summary>
		/// Each new controller replaces the shared main timer and adds another handler to the
		/// shared restart timer.
		/// </summary>
		public classEventController ()
		{
			cMyRef = this;

			timer_Init();   // instantiates timer and informs it to call TimerTick every 25 ms

			tmrTimer_RestartTimer.Interval = 1000 * 10; // 10000
			tmrTimer_RestartTimer.Tick += new System.EventHandler (TmrTimer_RestartTimer_Tick);
			tmrTimer_RestartTimer.Enabled = true;
		}

		private void TmrTimer_RestartTimer_Tick(object sender, EventArgs e)
		{
			// if the last tick was a long time ago, the timer may be defunct... restart it.

			if (DateTime.Now.Subtract (dt_LastTick).TotalMilliseconds > (10000))
			{
				timer_Init();   // re-instantiates timer
			}
		}

		/// <summary>
		/// The old timer is disabled and disposed first, so only one main timer fires Timer_Tick at
		/// any time.
		/// </summary>
		private  void timer_Init ()
		{
			if (timer != null)
			{
				timer.Enabled = false;
				timer.Dispose();
			}

			timer = new System.Windows.Forms.Timer ();
			timer.Interval = 25;
			timer.Tick += new System.EventHandler (Timer_Tick);
			timer.Disposed += new System.EventHandler (Timer_Disposed);
			// A restart after a handler that ran over 10 s (a slow Init) must not strand the waiting tickets.
			timer.Enabled = lstTickets.Count > 0;
		}


		private void Timer_Disposed (object sender, EventArgs e)
		{
		}

		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>
		/// This overload reuses the start delay as the retry delay for rechecking a condition.
		/// </summary>
		public classEventTicket Ticket (string Name, Int64 lngMilliseconds_Delay, EventHandler eventHandler
		)
		{
			return Init (Name, lngMilliseconds_Delay, eventHandler, null, lngMilliseconds_Delay);
		}

		public classEventTicket Ticket (string Name, Int64 lngMilliseconds_Delay, EventHandler eventHandler
		, DelegateCondition condition, Int64 lngMillisecondsCondition_RetryDelay
		)
		{
			return Init (Name, lngMilliseconds_Delay, eventHandler, condition, lngMillisecondsCondition_RetryDelay);
		}

		private classEventTicket Init (string Name, Int64 lngMilliseconds_Delay, EventHandler eventHandler
		, DelegateCondition condition, Int64 lngMillisecondsCondition_RetryDelay
		)
		{
			classEventTicket cRet = new classEventTicket (ref cMyRef, Name);

			// The due time is set first; that is what registers the ticket and enables the timer,
			// before the handler and condition are even attached.
			cRet.Ticks = DateTime.Now.Ticks + lngMilliseconds_Delay * lngTicksPerMilliSecond;
			cRet.eventHandler = eventHandler;
			cRet.Condition = condition;
			cRet.Ticks_ConditionTestDelay = lngMillisecondsCondition_RetryDelay * lngTicksPerMilliSecond;

			timer.Enabled = true;

			return cRet;
		}

		public classEventTicket cTicket
		{
			get { return _cTicketBeingHandled; }
		}

		classEventTicket cTicketBeingHandled
		{
			get { return _cTicketBeingHandled; }
			set
			{
				if (_cTicketBeingHandled != value)
				{
					_cTicketBeingHandled = value;
				}
			}
		}

		/// <summary>
		/// The timer is disabled while due tickets are handled, so a slow handler cannot cause a
		/// second tick to run while this one is still working.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			intLoopCounter =  (intLoopCounter + 1) % 10;

			dt_LastTick = DateTime.Now;

			Timer tmrSender = (Timer)sender;
			tmrSender.Enabled = false;

			try
			{
				// Tickets rescheduled during this pass are due at a later Now, and the strict
				// comparison below then keeps them waiting for a later tick.
				DateTime dt_Now = DateTime.Now;

				// remove duplicates just in case

				lstTickets = lstTickets.Distinct ().ToList ();

				TimeSpan ts;
				classEventTicket cNext = null;

				// Only the head of the list is checked, so the loop relies on the list being
				// sorted by Ticks, which ReorderTickets does once the pass is over.
				while(lstTickets.Count > 0 && lstTickets[0].Ticks < dt_Now.Ticks)
				{
					try
					{
						cTicketBeingHandled = lstTickets[0];
						lstTickets.RemoveAt (0);
					}
					catch (System.Exception)
					{
					}

					// A ticket marked to quit is still removed from the list here and skips its
					// handler, but the repeat and successor step below still run for it.
					if (!cTicketBeingHandled.Quit)
					{
						try
						{
							cTicketBeingHandled.ExecuteEvent ();	// condition check is done at Execute
						}
						catch (System.Exception)
						{
						}
					}

					try
					{
						if (cTicketBeingHandled.AutoRepeat)
							cTicketBeingHandled.Reschedule ();
						else if (cTicketBeingHandled.EventTicket_FSM_Next != null)
						{
							cTicketBeingHandled.EventTicket_FSM_Next.Reschedule ();	// fsm ref at next slot - if present.
						}
					}
					catch (System.Exception)
					{
					}
				}

				try
				{
					ReorderTickets ();
				}
				catch (System.Exception)
				{
				}
			}
			catch (System.Exception ex)
			{
				Debug.Print (ex.Message);
			}

			//  if there are no more to service, turn the timer off - adding or rescheduling tickets re-enables it.

			timer.Enabled = lstTickets.Count > 0;
		}

		/// <summary>
		/// Sorts only when a change of due time has flagged the list, and removes any null entries
		/// before the OrderBy on Ticks.
		/// </summary>
		static void ReorderTickets ()
		{
			if (!TicketsNeedReordering)
				return;

			lstTickets.RemoveAll (item => item == null);
			lstTickets = lstTickets.OrderBy (ticket => ticket.Ticks).ToList ();

			TicketsNeedReordering = false;
		}

		static bool bolTicketsNeedReordering = false;
		static public bool TicketsNeedReordering
		{
			get { return bolTicketsNeedReordering; }
			set { bolTicketsNeedReordering = value; }
		}

		/// <summary>
		/// Called from the Ticks setter of every ticket. Contains stops the same ticket from being
		/// listed twice, and the timer is switched on so the ticket will be seen.
		/// </summary>
		private void EventTicks_Changed(object sender, EventArgs e)
		{
			classEventTicket cTicket_Changed = (classEventTicket)sender;

			if (!lstTickets.Contains (cTicket_Changed))
			{
				lstTickets.Add (cTicket_Changed);
			}

			TicketsNeedReordering = true;
			timer.Enabled = true;
		}
	}
}
