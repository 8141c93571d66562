/*
 * Test helpers that show a control in a real form, pump window messages until a condition holds or
 * a time-out passes, read fields by reflection, raise Click without a mouse, and build sample call
 * and transcript data. Show and Click each pump messages once after acting, so the form handles
 * the change before the test checks its state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Eleven.Common;

namespace Tests
{
    /// <summary>
    /// Drives Windows Forms controls in a real window (under Xvfb).
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// The control is docked before it is added to the form, and the form is returned so the
        /// caller can close or dispose it.
        /// </summary>
        public static Form Show(Control control, int width = 340, int height = 600, DockStyle dock = DockStyle.Fill)
        {
            var form = new Form { Width = width, Height = height };
            control.Dock = dock;
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Processes window messages until the condition holds; false after the time-out.
        /// </summary>
        public static bool PumpUntil(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                // The condition is checked before the time-out, so a condition that already holds
                // returns true at once, even with a zero time-out.
                Thread.Sleep(20);
            }
            return true;
        }

        public static T Get<T>(object owner, string field)
        {
            // Walks up the base types because GetField does not find private fields declared on a
            // base class; the first match, nearest the runtime type, wins.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                    return (T)info.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        /// <summary>
        /// Raises the control's Click as a mouse click does.
        /// </summary>
        public static void Click(Control control)
        {
            // OnClick is protected on Control, so it is reached through reflection.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        public static UserConversationV5 Call(string id, CallState state, DateTime start, params string[] participants)
        {
            // EndTime is always one minute after start.
            return new UserConversationV5
            {
                ConversationId = id, CallState = state, CallType = CallType.Cyvotra.ToString(), OwnerUserId = "alice",
                Participants = participants.ToList(), StartTime = start, EndTime = start.AddMinutes(1), TotalChunks = 4
            };
        }

        public static List<Transcript> Lines(params string[] texts)
        {
            // Each transcript's id is its index and its time is today's midnight plus that many
            // seconds, so the third text gets id "2" at 00:00:02.
            return texts.Select((text, i) => new Transcript { internalId = i.ToString(), transcript = text, username = "alice", time = DateTime.Today.AddSeconds(i) }).ToList();
        }
    }
}
