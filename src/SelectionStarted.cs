public delegate void SelectionStarted();
