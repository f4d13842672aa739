/*
 * Picks a WPF style for four kinds of log items based on their Error and Warning flags. It returns
 * one of three styles that are assigned through properties.
 */
using System.Windows;

using TELTATRA.Dispatcher.Log.Model;
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Resources
{   
    public class ErrorWarningStyle : StyleSelector
    {
        /// <summary>
        /// Each branch uses the same precedence: Error before Warning before normal, so an item
        /// with both flags set gets ErrorStyle. Items of any other type, and null (for which each
        /// is-test fails), get NormalStyle.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is Strategy)
            {
                var strategy = item as Strategy;

                if (strategy.Error)
                {
                    return ErrorStyle;
                }
                else if (strategy.Warning)
                {
                    return WarningStyle;
                }

                return NormalStyle;
            }
            else if (item is AckEvent)
            {
                var ackEvent = item as AckEvent;

                if (ackEvent.Error)
                {
                    return ErrorStyle;
                }
                else if (ackEvent.Warning)
                {
                    return WarningStyle;
                }

                return NormalStyle;
            }
            else if (item is TacticEvent)
            {
                var tacticEvent = item as TacticEvent;

                if (tacticEvent.Error)
                {
                    return ErrorStyle;
                }
                else if (tacticEvent.Warning)
                {
                    return WarningStyle;
                }

                return NormalStyle;
            }
            else if (item is NotificationEvent)
            {
                var notifyEvent = item as NotificationEvent;

                if (notifyEvent.Error)
                {
                    return ErrorStyle;
                }
                else if (notifyEvent.Warning)
                {
                    return WarningStyle;
                }

                return NormalStyle;
            }


            return NormalStyle;
        }
        
        /// <summary>
        /// A style left unset is returned as null, which leaves the container without a selected
        /// style.
        /// </summary>
        public Style ErrorStyle { get; set; }

        public Style WarningStyle { get; set; }

        public Style NormalStyle { get; set; }
    }
}
