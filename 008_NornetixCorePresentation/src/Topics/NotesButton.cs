/*
 * Observable state of a notes button: its visibility and title, settable only inside the assembly
 * and raising change notifications when changed.
 */
using System;
using GalaSoft.MvvmLight;

namespace Nornetix.Core.Presentation.Topics
{
    public class NotesButton : ObservableObject
    {
        private Boolean visible;
        private String title;

        public Boolean Visible { get => visible; internal set => SetAndRaiseIfChanged(ref visible, value); }

        public String Title { get => title; internal set => SetAndRaiseIfChanged(ref title, value); }
    }
}
