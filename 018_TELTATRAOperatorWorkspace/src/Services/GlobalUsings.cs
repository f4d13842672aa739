// AppClosingEventArgs is built from 011's file (Announcer/Helpers), in its own namespace.
global using TELTATRA.ControlCenter.WPF.Announcer.Helpers;
