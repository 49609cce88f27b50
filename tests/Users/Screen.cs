/*
 * Reaches a form's fields and methods by name through reflection, private or public, and clicks
 * buttons as a user would. The other tests use it to drive screens whose controls they have no
 * other access to. Get and Call search the object's own type and then each base type; Press
 * fetches the control with Get and clicks it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.Users
{
    /// <summary>Reaches a screen's controls and handlers by name, as a user reaches them by sight.</summary>
    internal static class Screen
    {
        public static T Get<T>(object owner, string name)
        {
            // Walks up the type chain, because GetField on a derived type does not return private
            // fields declared in a base class.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    // The cast throws InvalidCastException if the field holds a value of another
                    // type.
                    return (T)field.GetValue(owner);
                }
            }

            throw new ArgumentException(owner.GetType().Name + " has no field " + name);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                // Static methods are found too; GetMethod throws AmbiguousMatchException if the
                // name is overloaded on one type.
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
                if (info != null)
                {
                    // args must match the method's parameters in number and type, or Invoke
                    // throws.
                    return info.Invoke(owner, args);
                }
            }

            throw new ArgumentException(owner.GetType().Name + " has no method " + method);
        }

        /// <summary>Presses a button or tool strip button of the screen.</summary>
        public static void Press(object owner, string name)
        {
            object control = Get<object>(owner, name);
            // Only tool strip items and Buttons are handled; any other control fails the Button
            // cast.
            if (control is ToolStripItem item)
            {
                item.PerformClick();
            }
            else
            {
                ((Button)control).PerformClick();
            }

            // Lets the messages queued by the click run before returning.
            Application.DoEvents();
        }
    }
}
