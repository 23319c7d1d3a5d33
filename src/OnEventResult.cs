/// <summary>
/// Answer of a text view (csSimpleTextView, csSimpleTextView2): nResult is the text file's
/// argument for the pressed button, txt the file it came from. True lets csSimpleTextView close the page.
/// </summary>
public delegate bool OnEventResult(int nResult, csTextFile txt);
