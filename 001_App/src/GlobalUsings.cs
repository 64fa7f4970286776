// One log entry type stands under two names in the program's files.
global using StatusReport = App.DocumentItem;
// The grid rows are cell items.
global using DataRecord = App.AppItem;
// A track point of the own ship is 003's location fix (Time, Position).
global using TrackPoint = AutoUpdater.LocationFix;
