/*
 * Holds one app entry for data binding: name, title, download size, held version, available
 * version records, license flag and selection state. Setters go through BindableBase.SetProperty
 * and raise extra notices for members derived from them. Read-only members such as the kilobyte
 * text, size group, status and update flag are recomputed on each read. Alias properties forward
 * to the main members.
 */
namespace App
{
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Mvvm;

public sealed class AppItem:BindableBase
{
private string title;
private string countryCode;
private string name;
private long totalDownloadSize;
private string versionHeld;
private bool isLicensed;
private ModeKind selectionState;
private IReadOnlyList<Record>versionsAvailable;

public AppItem(string name,string title,long totalDownloadSize,string versionHeld,IReadOnlyList<Record>versionsAvailable,bool isLicensed)
{
this.name=name;
// CountryCode is cut from name once here and never recomputed, so it has no setter and raises no
// notice.
countryCode=TextSlice.Substring(this.name,EmbeddedDataReader.ReadInt32(580),EmbeddedDataReader.ReadInt32(584));
this.title=title;
this.totalDownloadSize=totalDownloadSize;
this.versionHeld=versionHeld;
this.versionsAvailable=versionsAvailable;
this.isLicensed=isLicensed;
SelectionStateSetter.Set(this,(ModeKind)EmbeddedDataReader.ReadInt32(588));
}

/// <summary>
/// Runs the six-argument constructor first, then replaces the default selection state it set.
/// </summary>
public AppItem(string name,string title,long totalDownloadSize,string versionHeld,IReadOnlyList<Record>versionsAvailable,bool isLicensed,ModeKind selectionState):this(name,title,totalDownloadSize,versionHeld,versionsAvailable,isLicensed)
{SelectionStateSetter.Set(this,selectionState);}

public string Name=>
	name;


public string CountryCode=>
	countryCode;


public string Title=>
	title;


public long TotalDownloadSize
{get=>
	totalDownloadSize;set{if(totalDownloadSize!=value){SetProperty(ref totalDownloadSize,value,StringTable.ReadString(2468));ItemChangeNotice.Raise(this,StringTable.ReadString(2503));ItemChangeNotice.Raise(this,StringTable.ReadString(2534));
}
}
}

public string TotalDownloadKb=>
	CultureFormat.Format(StringTable.ReadString(2569),ItemDownloadSize.Get(this)/EmbeddedDataReader.ReadInt32(572),KilobyteUnitText.GetText());

public SizeClass DownloadSizeGroup=>
	new SizeClass(ItemDownloadSize.Get(this)/EmbeddedDataReader.ReadInt32(576));


public string VersionHeld
{get=>
	versionHeld;set{if(ValueComparer.Invoke(versionHeld,value))
{SetProperty(ref versionHeld,value,StringTable.ReadString(2584));ItemChangeNotice.Raise(this,StringTable.ReadString(2607));
}
}
}

public string VersionAvailable=>
	isLicensed&&Enumerable.Any(versionsAvailable)?StaticInstanceHolder06.Call(Enumerable.Last(versionsAvailable)).ToString():SharedHolder082.Invoke(this);

public IReadOnlyList<Record>VersionsAvailable
{get=>
	versionsAvailable;set{if(!ReferenceEquals(versionsAvailable,value))
{SetProperty(ref versionsAvailable,value,StringTable.ReadString(2620));ItemChangeNotice.Raise(this,StringTable.ReadString(2607));ItemChangeNotice.Raise(this,StringTable.ReadString(2655));
}
}
}

public bool IsLicensed=>
	isLicensed;


public string Status=>
	StaticHolder067.Invoke(this)?TaskScheduler.Invoke(this)?InstanceHolder082.Invoke():SingletonHolder060.Invoke():NotLicensedStatus.Invoke();

public bool UpdateAvailable=>
	ValueComparer.Invoke(SharedHolder082.Invoke(this),AvailableVersion.Get(this));

public ModeKind SelectionState
{get=>
	selectionState;set{SetProperty(ref selectionState,value,StringTable.ReadString(2688));}
}
/// <summary>Raises the change notification of a property whose value derives from another.</summary>
internal void RaisePropertyChanged(string propertyName)=>
	OnPropertyChanged(propertyName);

// Other names the views use for the members above.
public ModeKind Mode
{get=>
	SelectionState;set=>SelectionState=value;
}

public IReadOnlyList<Record>Records
{get=>
	VersionsAvailable;set=>VersionsAvailable=value;
}

public long Size
{get=>
	TotalDownloadSize;set=>TotalDownloadSize=value;
}

public string Version
{get=>
	VersionHeld;set=>VersionHeld=value;
}

/// <summary>
/// These aliases raise no notices of their own, so bindings to them refresh only when a notice
/// carries their name.
/// </summary>
public bool Usage=>
	IsLicensed;

public ModeKind LoadStatus=>
	SelectionState;

public bool IsAuthentic=>
	UpdateAvailable;

public bool IsNotRestricted=>
	IsLicensed;

public bool IsAvailable=>
	UpdateAvailable;

public override string ToString()=>
	SeparatedConcat.Concat(AppItemName.Get(this),StringTable.ReadString(2717),AppItemTitle.Get(this));
}
}
