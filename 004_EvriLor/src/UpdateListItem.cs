/*
 * Row model for an update list. Only Complete raises PropertyChanged, so a bound view refreshes
 * when progress changes. Feature, Version, Descript and Product are plain auto-properties with no
 * change notification, so a bound view is not told when they change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Threading;


using EvriLor;
using System.ComponentModel;
namespace EvriLor
{
    public class UpdateListItem : System.ComponentModel.INotifyPropertyChanged
    {
        private PropertyChangedEventHandler m_PropertyChanged;
        /// <summary>
        /// Subscribing and unsubscribing use a lock-free retry loop. Each loop builds a new
        /// combined delegate from a snapshot of the field. CompareExchange stores it only if the
        /// field still holds that snapshot, and otherwise the loop tries again with the newer
        /// value. This way, handlers added or removed at the same time from different threads are
        /// not lost.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler expected;
                PropertyChangedEventHandler current = this.m_PropertyChanged;

                do
                {
                    expected = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.m_PropertyChanged, combined, expected);
                }
                while (current != expected);
            }
            remove
            {
                PropertyChangedEventHandler expected;
                PropertyChangedEventHandler current = this.m_PropertyChanged;
                do
                {
                    expected = current;
                    PropertyChangedEventHandler removed = (PropertyChangedEventHandler)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.m_PropertyChanged, removed, expected);
                }
                while (current != expected);
                
            }
        }
        /// <summary>
        /// Feature
        /// </summary>
        public string Feature { get; set; }
        /// <summary>
        /// Version
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 설명
        /// </summary>
        public string Descript { get; set; }
        /// <summary>
        /// 진행상태
        /// </summary>
        public double m_Complete;
        /// <summary>
        /// Every assignment raises PropertyChanged for "Complete", even when the value is
        /// unchanged.
        /// </summary>
        public double Complete
        {
            set
            {
                m_Complete = value;
                OnPropertyChanged("Complete");
            }
            get { return m_Complete; }
        }
        /// <summary>
        /// 제품명(ex=HCell)
        /// </summary>
        public string Product { get; set; }
        public string m_Name;
        /// <summary>
        /// This does nothing when no handler is subscribed, and otherwise passes this item as the
        /// sender.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.m_PropertyChanged != null)
            {
                m_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
