// One log entry type stands under two names in the program's files.
global using StatusReport = App.DocumentItem;
// The grid rows are cell items.
global using DataRecord = App.AppItem;
