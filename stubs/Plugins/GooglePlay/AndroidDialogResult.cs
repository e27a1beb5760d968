// Stand-in for the Android native plugin's AndroidDialogResult: the answers of a native dialog.
public enum AndroidDialogResult {
    YES,
    NO
}
