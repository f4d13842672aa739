// AppClosingEventArgs lives in the Control Center's Announcer.Helpers namespace.
global using TELTATRA.ControlCenter.WPF.Announcer.Helpers;
