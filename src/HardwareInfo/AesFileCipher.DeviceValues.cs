/*
 * Builds identifier strings from machine values and reads one WMI property for use in them.
 * ComposeValue and ComposeAlternateValue each run four flagged steps. A set flag takes the Unicode
 * bytes of a resolved id, and a clear flag takes the bytes of the text built so far. Each step
 * appends two of those bytes, formatted with looked-up text, plus a looked-up separator, and a
 * final unconditional step appends two bytes of the whole result. The two WMI readers enumerate
 * instances of one class and keep the first property value that passes every filter, trimmed to
 * its last backslash-separated segment. Each caches its answer behind a static flag.
 */
using System.Management;
using System.Runtime.CompilerServices;
using System.Text;
using Cryptography.Resources;

namespace HardwareInfo
{
internal sealed partial class AesFileCipher{

/// <summary>
/// Produces the first variant of the identifier; each flag picks whether that step draws on a
/// resolved id or on the result so far, so the same flags on the same machine give the same text.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static string ComposeValue(bool firstFlag,bool secondFlag,bool thirdFlag,bool fourthFlag){
string result;
result="";
// Runs before any ProtectBytes call in this method.
SetMachineKeyStore(true);
if(firstFlag){
// Indices 3 and 11 need at least 12 bytes from ProtectBytes, or the indexing throws.
byte[]baseBytes=(byte[])ProtectBytes(GetEncodedBytes(GetUnicodeEncoding(),ResolveFifthId()));
result+=baseBytes[3].ToString((string)LookupSystemInfo(996));
result=(string)ConcatThree(result,baseBytes[11].ToString((string)LookupSystemInfo(996)),LookupSystemInfo(990));}
else{
// With the flag clear the result starts from looked-up text rather than empty, and later fallback
// steps read these bytes.
result=(string)LookupSystemInfo(1004);}
if(secondFlag){
byte[]sixthBytes=(byte[])ProtectBytes(((Encoding)GetUnicodeEncoding()).GetBytes((string)ResolveSixthId()));
result=(string)ConcatStrings(result,sixthBytes[3].ToString((string)LookupSystemInfo(996)));
result=(string)ConcatThree(result,sixthBytes[11].ToString((string)LookupSystemInfo(996)),LookupSystemInfo(990));}
else{
// Fallback hashes the text built so far, so this step depends on the first; TransformBytes must
// return at least 16 bytes for indices 15 and 7.
byte[]resultBytes=EmbeddedResourceLoader.TransformBytes((byte[])GetEncodedBytes(GetUnicodeEncoding(),result));
result+=resultBytes[15].ToString(EmbeddedResourceLoader.DecryptResourceString(996));
result=(string)ConcatThree(result,resultBytes[7].ToString(EmbeddedResourceLoader.DecryptResourceString(996)),LookupSystemInfo(990));}
if(thirdFlag){
byte[]seventhBytes=(byte[])ProtectBytes(Encoding.Unicode.GetBytes((string)ResolveSeventhId()));
result+=seventhBytes[3].ToString((string)LookupSystemInfo(996));
result=string.Concat(result,seventhBytes[11].ToString((string)LookupSystemInfo(996)),(string)LookupSystemInfo(990));}
else{
// Fallback picks bytes 2 and 14, unlike the other branches, so each fallback contributes
// differently even from similar input.
byte[]unicodeBytes=(byte[])ProtectBytes(Encoding.Unicode.GetBytes(result));
result=(string)ConcatStrings(result,unicodeBytes[2].ToString((string)LookupSystemInfo(996)));
result=(string)ConcatThree(result,unicodeBytes[14].ToString(EmbeddedResourceLoader.DecryptResourceString(996)),LookupSystemInfo(990));}
if(fourthFlag){
byte[]tenthBytes=(byte[])ProtectBytes(GetEncodedBytes(GetUnicodeEncoding(),ResolveTenthId()));
result+=tenthBytes[3].ToString((string)LookupSystemInfo(996));
result=string.Concat(result,tenthBytes[11].ToString((string)LookupSystemInfo(996)),EmbeddedResourceLoader.DecryptResourceString(990));}
else{
// Bytes 1 and 9 of the protected result; the text must already be non-empty, which step one always
// ensures.
byte[]encodedBytes=(byte[])ProtectBytes(GetEncodedBytes(Encoding.Unicode,result));
result=(string)ConcatStrings(result,encodedBytes[1].ToString((string)LookupSystemInfo(996)));
result=(string)ConcatThree(result,encodedBytes[9].ToString(EmbeddedResourceLoader.DecryptResourceString(996)),LookupSystemInfo(990));}
// Always runs, appending two more characters derived from everything before, so no flag
// combination yields an unterminated result.
byte[]finalBytes=EmbeddedResourceLoader.TransformBytes((byte[])GetEncodedBytes(GetUnicodeEncoding(),result));
result=(string)ConcatStrings(result,finalBytes[1].ToString((string)LookupSystemInfo(996)));
result+=finalBytes[9].ToString(EmbeddedResourceLoader.DecryptResourceString(996));
return result;}

/// <summary>
/// Second variant: draws on the machine identifier, a composite key and the eleventh id where the
/// first variant uses other ids, so the two methods give different strings for the same flags.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static string ComposeAlternateValue(bool firstFlag,bool secondFlag,bool thirdFlag,bool fourthFlag){
string result;
result="";
SetMachineKeyStore(true);
if(firstFlag){
byte[]machineBytes=(byte[])ProtectBytes(GetEncodedBytes(GetUnicodeEncoding(),GetMachineIdentifier()));
result=(string)ConcatStrings(result,machineBytes[3].ToString((string)LookupSystemInfo(996)));
result=(string)ConcatThree(result,machineBytes[11].ToString((string)LookupSystemInfo(996)),LookupSystemInfo(990));}
else{
result=(string)LookupSystemInfo(1004);}
if(secondFlag){
// Uses TransformBytes for the sixth id where ComposeValue uses ProtectBytes, so the bytes differ
// even though the id is the same.
byte[]sixthBytes=EmbeddedResourceLoader.TransformBytes((byte[])GetEncodedBytes(Encoding.Unicode,ResolveSixthId()));
result=(string)ConcatStrings(result,sixthBytes[3].ToString((string)LookupSystemInfo(996)));
result=string.Concat(result,sixthBytes[11].ToString(EmbeddedResourceLoader.DecryptResourceString(996)),(string)LookupSystemInfo(990));}
else{
byte[]resultBytes=(byte[])ProtectBytes(GetEncodedBytes(GetUnicodeEncoding(),result));
result=(string)ConcatStrings(result,resultBytes[15].ToString((string)LookupSystemInfo(996)));
result=(string)ConcatThree(result,resultBytes[7].ToString((string)LookupSystemInfo(996)),LookupSystemInfo(990));}
if(thirdFlag){
byte[]compositeBytes=(byte[])ProtectBytes(GetEncodedBytes(Encoding.Unicode,BuildCompositeKey()));
result=(string)ConcatStrings(result,compositeBytes[3].ToString((string)LookupSystemInfo(996)));
result=(string)ConcatThree(result,compositeBytes[11].ToString(EmbeddedResourceLoader.DecryptResourceString(996)),EmbeddedResourceLoader.DecryptResourceString(990));}
else{
byte[]unicodeBytes=(byte[])ProtectBytes(((Encoding)GetUnicodeEncoding()).GetBytes(result));
result=(string)ConcatStrings(result,unicodeBytes[2].ToString((string)LookupSystemInfo(996)));
result=string.Concat(result,unicodeBytes[14].ToString((string)LookupSystemInfo(996)),(string)LookupSystemInfo(990));}
if(fourthFlag){
byte[]eleventhBytes=(byte[])ProtectBytes(GetEncodedBytes(GetUnicodeEncoding(),ResolveEleventhId()));
result=(string)ConcatStrings(result,eleventhBytes[3].ToString(EmbeddedResourceLoader.DecryptResourceString(996)));
result=(string)ConcatThree(result,eleventhBytes[11].ToString(EmbeddedResourceLoader.DecryptResourceString(996)),LookupSystemInfo(990));}
else{
byte[]encodedBytes=(byte[])ProtectBytes(GetEncodedBytes(Encoding.Unicode,result));
result+=encodedBytes[1].ToString((string)LookupSystemInfo(996));
result=(string)ConcatThree(result,encodedBytes[9].ToString(EmbeddedResourceLoader.DecryptResourceString(996)),LookupSystemInfo(990));}
// The closing step uses ProtectBytes here, not TransformBytes as in ComposeValue.
byte[]finalBytes=(byte[])ProtectBytes(GetEncodedBytes(GetUnicodeEncoding(),result));
result=(string)ConcatStrings(result,finalBytes[1].ToString((string)LookupSystemInfo(996)));
result=(string)ConcatStrings(result,finalBytes[9].ToString(EmbeddedResourceLoader.DecryptResourceString(996)));
return result;}

[MethodImpl(MethodImplOptions.NoInlining)]
private static string QueryWmiDeviceName(){
// Returns the cached text after the first call, including an empty result from a failed query.
if(CachedFlagOne) return L75dohtyEq;
// The flag is set before querying, so a failure is not retried on later calls.
CachedFlagOne=true;

try{
string value=string.Empty;
ManagementClass
managementClass
=new ManagementClass((string)LookupSystemInfo(1018));
ManagementObjectCollection
instances
=(ManagementObjectCollection)GetManagementInstances(managementClass);
ManagementObjectCollection.ManagementObjectEnumerator enumerator=(ManagementObjectCollection.ManagementObjectEnumerator)GetManagementEnumerator(instances);
try{
while(enumerator.MoveNext()){
ManagementObject item=(ManagementObject)GetManagementCurrent(enumerator);
try{
// Only instances met while no value has been accepted are inspected; the loop breaks once one is
// kept.
if(AreStringsEqual(value,string.Empty)){
// Skips instances whose property is absent or null without touching the others.
if(GetPropertyByName(item.Properties,LookupSystemInfo(1052))==null
||GetPropertyValue(GetPropertyByName(GetManagementProperties(item),LookupSystemInfo(1052)))==null)continue;
value=GetPropertyValue(GetPropertyByName(item.Properties,LookupSystemInfo(1052))).ToString();
// A value containing the looked-up text is discarded.
if(GetStringLength(value)>0&&IndexOfText(value,LookupSystemInfo(1078))>=0)value="";
// Discards the value when another property, upper-cased, contains the looked-up text.
if(GetPropertyByName(GetManagementProperties(item),LookupSystemInfo(1096))!=null
&&GetPropertyValue(((PropertyDataCollection)GetManagementProperties(item))[(string)LookupSystemInfo(1096)])!=null
&&IndexOfText(ToUpperText(GetPropertyValue(((PropertyDataCollection)GetManagementProperties(item))[(string)LookupSystemInfo(1096)]).ToString()),LookupSystemInfo(1118))>=0)value="";
// A third property rejects the value when it equals either of two looked-up texts.
if(GetPropertyByName(GetManagementProperties(item),LookupSystemInfo(1140))!=null
&&((PropertyData)GetPropertyByName(item.Properties,LookupSystemInfo(1140))).Value!=null){
if(AreStringsEqual(GetPropertyValue(((PropertyDataCollection)GetManagementProperties(item))[EmbeddedResourceLoader.DecryptResourceString(1140)]).ToString(),EmbeddedResourceLoader.DecryptResourceString(1170)))value="";
if(GetPropertyValue(GetPropertyByName(GetManagementProperties(item),LookupSystemInfo(1140))).ToString()==(string)LookupSystemInfo(1180))value="";}
// First value surviving every filter ends the search; otherwise it is reset and the next instance
// tried.
if(GetStringLength(value)!=0)break;
value=string.Empty;
}
}catch{
}
}
}finally{
// Releases the enumerator even when iteration throws.
if(enumerator!=null)((System.IDisposable)enumerator).Dispose();
}
if(value==string.Empty)value="";
L75dohtyEq=value;

// Keeps only the part after the last backslash; for example "A\B\C" becomes "C", and text without
// a backslash is kept whole.
if(L75dohtyEq.Length>0){string[] parts
=(string[])SplitText(L75dohtyEq,new char[]{'\\'});
L75dohtyEq=parts[parts.Length-1];}
}
catch{
// Any failure creating or querying the class leaves an empty cached value.
L75dohtyEq="";
}

return
L75dohtyEq;
}

/// <summary>
/// Same query as QueryWmiDeviceName over the same class but without the upper-cased property check,
/// with its own cache so each method's answer is independent.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static string QueryWmiDeviceId(){
if(CachedFlagTwo)
return CachedTextTwo;
CachedFlagTwo=true;
try{
string value=string.Empty;
ManagementClass
managementClass
=new ManagementClass(EmbeddedResourceLoader.DecryptResourceString(1018));
ManagementObjectCollection
instances
=managementClass.GetInstances();
ManagementObjectCollection.ManagementObjectEnumerator enumerator=(ManagementObjectCollection.ManagementObjectEnumerator)GetManagementEnumerator(instances);
try{
while(enumerator.MoveNext()){
ManagementObject item=(ManagementObject)GetManagementCurrent(enumerator);
try{
// An exception on one instance is swallowed by the inner catch, so that instance is just skipped.
if(AreStringsEqual(value,string.Empty)){
if(((PropertyDataCollection)GetManagementProperties(item))[(string)LookupSystemInfo(1052)]==null
||GetPropertyValue(GetPropertyByName(item.Properties,LookupSystemInfo(1052)))==null)continue;
value=GetPropertyValue(((PropertyDataCollection)GetManagementProperties(item))[(string)LookupSystemInfo(1052)]).ToString();
if(value.Length>0&&IndexOfText(value,LookupSystemInfo(1078))>=0)value="";
if(((PropertyDataCollection)GetManagementProperties(item))[(string)LookupSystemInfo(1140)]!=null
&&GetPropertyValue(((PropertyDataCollection)GetManagementProperties(item))[(string)LookupSystemInfo(1140)])!=null){
if(AreStringsEqual(((PropertyDataCollection)GetManagementProperties(item))[(string)LookupSystemInfo(1140)].Value.ToString(),LookupSystemInfo(1170)))value="";
if(GetPropertyValue(GetPropertyByName(GetManagementProperties(item),LookupSystemInfo(1140))).ToString()==EmbeddedResourceLoader.DecryptResourceString(1180))value="";}
if(value.Length!=0)break;
value=string.Empty;
}
}
catch{
}}
}finally{
// Disposal happens in finally so the enumerator is freed however the loop ends.
if(enumerator!=null)DisposeObject(enumerator);
}
if(AreStringsEqual(value,string.Empty))
value="";
CachedTextTwo=value;
// Same trimming as before, keeping the segment after the final backslash.
if(GetStringLength(CachedTextTwo)>0)
{string[] parts
=(string[])SplitText(CachedTextTwo,new char[]{'\\'});
CachedTextTwo=parts[parts.Length-1];
}}
catch{
CachedTextTwo="";
}
return
CachedTextTwo;
}

}
}
