/*
 * Holds the text lines that test steps write to device consoles, as compile-time string constants.
 * There are two families. The upper-case CMD entries end in "\n", and the str entries end in "\r",
 * so a caller picks the family that suits the terminal it drives. Entries with {0}, {1} or {2} are
 * composite format strings and must pass through string.Format with that many arguments before
 * they are sent. Because the fields are const, their values are copied into every assembly that
 * uses them, and those assemblies must be rebuilt after an edit.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
	/// <summary>
	/// Static and made of constants only, so there is no state to set up and no call order to keep.
	/// </summary>
	public static class Command
	{
		public const string CMDREBOOT = "reboot\n";

		public const string CMDNO = "n\n";

		public const string CMDYES = "y\n";

		/// <summary>
		/// Two U+0002 control characters with no line terminator, written as raw keystrokes rather
		/// than as a command line.
		/// </summary>
		public const string CMDCTRB = "\u0002\u0002";

		/// <summary>
		/// Two line feeds in one write, that is, two Enter presses; strCmdEnter sends a single
		/// carriage return instead.
		/// </summary>
		public const string CMDENTER = "\n\n";

		public const string CMDRETURN = "return\n";

		public const string CMDENDIAG = "en_equipment\n";

		public const string CMDPASSW = "diagnosis\n";

		public const string CMDUNDOTERMMONI = "undo terminal monitor\n";

		public const string CMDSYSTEM = "system-view\n";

		/// <summary>
		/// The system name is fixed inside the text, and no placeholder is offered, so a different
		/// name means editing this constant.
		/// </summary>
		public const string CMDSYSNAME = "sysname H3C\n";

		public const string CMDUNDOINFO = "undo info-center enable\n";

		public const string CMDINFOENABLE = "info-center enable\n";

		public const string CMDUSERCON = "user-interface console 0\n";

		/// <summary>
		/// CMDIDLETIME and CMDAUXIDLE hold identical text, as do CMDSCREENLEN and CMDAUXSCRLEN;
		/// keeping them as separate constants lets one side change without the other.
		/// </summary>
		public const string CMDIDLETIME = "idle-timeout 0\n";

		public const string CMDSCREENLEN = "screen-length 0\n";

		public const string CMDQUIT = "quit\n";

		/// <summary>
		/// The leading underscore here, and in CMDFANSPEED, CMDDISVER, DISVER, CMDCLEARTIME and
		/// CMDBOOTINFO, is part of the command text and has to be kept.
		/// </summary>
		public const string CMDHIDE = "_hidecmd\n";

		public const string CMDFANSPEED = "_set fan work low-speed\n";

		public const string CMDDISDEVMANU = "display device manuinfo\n";

		public const string CMDDISVER = "_display version\n";

		/// <summary>
		/// Holds the same text as CMDDISVER, so either name produces an identical line.
		/// </summary>
		public const string DISVER = "_display version\n";

		public const string CMDAUXUSERINTER = "user-interface aux 0\n";

		public const string CMDAUXAUTMODE = "authentication-mode none\n";

		public const string CMDAUXUSERPRIV = "user privilege level 3\n";

		public const string CMDAUXIDLE = "idle-timeout 0\n";

		public const string CMDAUXSCRLEN = "screen-length 0\n";

		public const string CMDDEADLOOPDIAG = "set deadloop exclude-task DIAG\n";

		/// <summary>
		/// The number is fixed in the string, so sending a different value needs a new constant or
		/// string.Format on a new pattern.
		/// </summary>
		public const string CMDDEADLOOPTIME = "set deadloop time 3600\n";

		public const string CMDUNTERDEB = "undo terminal debugging\n";

		public const string CMDUNTERMON = "undo terminal monitor\n";

		public const string CMDUNTERLOG = "undo terminal logging\n";

		public const string CMDUNTERTRP = "undo terminal trapping\n";

		/// <summary>
		/// Has no CMD prefix in its name but still belongs to the "\n" family.
		/// </summary>
		public const string DIRFLASH = "dir flash:/\n";

		public const string CMDDIRCFA0 = "dir cfa0:/\n";

		public const string CMDCLEARTIME = "_reset device work-time slot 0\n";

		public const string CMDBOOTINFO = "_dis driver boot information current slot 0\n";

		public const string CMDDIRCFA1 = "dir cfa1:/\n";

		/// <summary>
		/// {0} takes the file name. For example, string.Format(CMDDELETEFILECFA1, "a.bin") gives
		/// "delete /unreserved cfa1:/a.bin\n".
		/// </summary>
		public const string CMDDELETEFILECFA1 = "delete /unreserved cfa1:/{0}\n";

		/// <summary>
		/// From here the str constants end in "\r". strCmdUTM has the same words as CMDUNDOTERMMONI
		/// and CMDUNTERMON but the other terminator, so they are not interchangeable.
		/// </summary>
		public const string strCmdUTM = "undo terminal monitor\r";

		public const string strCmdUserInterface = "user-interface 0\r";

		public const string strCmdUndoValnAll = "undo vlan all\r";

		/// <summary>
		/// The interface number is fixed here. The FE form below takes the last number as {0}:
		/// string.Format(strCmdDisplayInterFE, 3) gives "display interface Ethernet 1/0/3\r".
		/// </summary>
		public const string strCmdDisplayInterGE = "display interface GigabitEthernet 1/1/2\r";

		public const string strCmdDisplayInterFE = "display interface Ethernet 1/0/{0}\r";

		public const string strCmdY = "y\r";

		public const string strCmdQuit = "quit\r";

		/// <summary>
		/// A lone carriage return, one Enter press with no command text.
		/// </summary>
		public const string strCmdEnter = "\r";

		/// <summary>
		/// strCmdEPONLogin holds the same text as this constant.
		/// </summary>
		public const string strCmdRoot = "root\r";

		public const string strCmdPassWd = "<device-password>\r";

		public const string strCmdHideBox = "_hide box\r";

		public const string strCmdHideBoard = "_hide board\r";

		public const string strCmdReboot = "reboot\r";

		public const string strCmdVersionDisplay = "update -v\r";

		public const string strCmdManuinfotool = "manuinfotool\r";

		/// <summary>
		/// Two placeholders: {0} lands after "//" and {1} after "UUT". For example, ("srv", 5)
		/// gives "manuinfotool //srv/UUT5.txt\r".
		/// </summary>
		public const string strCmdDownloadManuinfotool = "manuinfotool //{0}/UUT{1}.txt\r";

		public const string strCmdClearManuinfotool = "manuinfotool erase\r";

		/// <summary>
		/// The set commands in this group (RSA, license) insert their {0} value verbatim after the
		/// keyword, and the matching get commands take no argument.
		/// </summary>
		public const string strCmdRSASet = "setrsa {0}\r";

		public const string strCmdRSAGet = "getrsa\r";

		public const string strCmdAuthGet = "getauthdata\r";

		public const string strCmdLicenseSet = "setlicense {0}\r";

		public const string strCmdLicenseGet = "getlicense\r";

		public const string strCmdGetUdid = "getudid\r";

		/// <summary>
		/// Both numbers are fixed in the text; no placeholder is offered for other values.
		/// </summary>
		public const string strCmdTemperature = "test temperature -10 80\r";

		public const string strCmdMACGet = "test ethernet get mac\r";

		public const string strCmdMACSet = "test ethernet set mac {0}\r";

		/// <summary>
		/// The 485 lines below come in rate, slave and master-loopback forms for either end. Each
		/// rate line has 115200 fixed, and the two master loopback lines differ only in their fixed
		/// numbers.
		/// </summary>
		public const string strCmd485SetRateToToolbox = "set 485rate 115200\r";

		public const string strCmd485SetSlaveToToolbox = "test 485slave\r";

		public const string strCmd485SetRateToDUT = "test rs 485 set rate 115200 0\r";

		public const string strCmd485SetSlaveToDUT = "test rs 485 loopback slave 0\r";

		public const string strCmd485LoopbackToDUT = "test rs 485 loopback master 255 10 255 0\r";

		public const string strCmd485LoopbackToCtrl = "test rs 485 loopback master 123 1 123 0\r";

		public const string strCmdAudioLocalOpen = "test audio local open all\r";

		public const string strCmdAudioLocalClose = "test audio local close all\r";

		public const string strCmdAudioInnerOpen = "test audio inner open all\r";

		public const string strCmdAudioInnerClose = "test audio inner close all\r";

		/// <summary>
		/// Two placeholders are filled in order; calling string.Format with fewer arguments than
		/// the highest index throws FormatException.
		/// </summary>
		public const string strCmdAudioLoopSet = "test audio loop set {0} {1}\r";

		public const string strCmdAudioLoopGet = "test audio loop get status\r";

		public const string strCmdAudioLoopOpen = "test audio loop open {0}\r";

		public const string strCmdAudioLoopClose = "test audio loop close\r";

		public const string strCmdLensSetMax = "test lens zoom set pos max\r";

		public const string strCmdLensMotorStatus = "test lens motor get status\r";

		public const string strCmdTrackingCurve = "test lens zoom tracking\r";

		public const string strCmdLensMotorReset = "test lens motor init\r";

		public const string strCmdLocalVideoOpen = "test video local open all\r";

		public const string strCmdLocalVideoClose = "test video local close all\r";

		public const string strCmdSetServerIP = "set serverip {0}\r";

		public const string strCmdGetServerIP = "get serverip\r";

		/// <summary>
		/// Keeps a space before the "\r". {0} follows "UUT", so 7 gives "download manuinfo UUT7.txt
		/// \r".
		/// </summary>
		public const string strCmdDownloadManuinfo = "download manuinfo UUT{0}.txt \r";

		public const string strCmdDisplayManuinfo = "display manuinfo\r";

		public const string strCmdDisDeviceManuinfo = "display device manuinfo\r";

		public const string strCmdDownloadLogoinfo = "download logoinfo logo.png\r";

		public const string strCmdDisplayLogoinfo = "display logoinfo\r";

		public const string strCmdClearLogo = "clear logo\r";

		public const string strCmdDefaultConfig = "clear information\r";

		public const string strCmdClearManuinfo = "clear manuinfo\r";

		/// <summary>
		/// Also carries a trailing space before the "\r", which is sent as part of the line.
		/// </summary>
		public const string strCmdCPU = "test cpu get info all \r";

		public const string strCmdAlarmOn = "test alarm set output on all\r";

		public const string strCmdAlarmOff = "test alarm set output off all\r";

		public const string strCmdAlarmInput = "test alarm get input all\r";

		public const string strCmdVersionForAll = "display version all board\r";

		public const string strCmdDisplayDCCurrent = "display dc-curr\r";

		public const string strCmdDisplayACCurrent = "display ac-curr\r";

		/// <summary>
		/// The 80 is fixed and only the last value is formatted; strACSCmdIrledCtrlOn formats both
		/// of those positions instead.
		/// </summary>
		public const string strCmdIrLedCtrlOn = "test irled ctrl on 80 {0}\r";

		public const string strCmdIrLedCtrlOff = "test irled ctrl off {0}\r";

		public const string strCmdLUXvoltage = "test photosensor voltage\r";

		public const string strCmdCatFPN = "catfpn\r";

		public const string strCmdCatMware = "catmwarestate\r";

		/// <summary>
		/// The caller's time text is inserted into {0} as given, with no date formatting done here,
		/// so it must already be in the form the device accepts.
		/// </summary>
		public const string strCmdRTCSet = "test rtc settime {0}\r";

		public const string strCmdRTCGet = "test rtc gettime\r";

		public const string strCmdTFInterface = "test tf access\r";

		public const string strCmdTFStatus = "test tf get status\r";

		public const string strCmdSDInterface = "test sd access\r";

		public const string strCmdSDStatus = "test sd get status\r";

		public const string strCmdSetZone = "test rtc setzone {0}\r";

		public const string strCmdGetZone = "test rtc getzone\r";

		public const string strCmdFactoryModeOn = "factorymode on\r";

		public const string strCmdFactoryModeOff = "factorymode off\r";

		public const string strCmdUSBSetPowerOn = "test usb set power on {0}\r";

		/// <summary>
		/// The USB power-on, access and power-off lines share one {0} position after the fixed
		/// words, so the same argument can be reused across all three.
		/// </summary>
		public const string strCmdUSBAccess = "test usb access {0}\r";

		public const string strCmdUSBSetPowerOff = "test usb set power off {0}\r";

		/// <summary>
		/// Unlike the 485 lines, the 232 lines leave the final position as {0} while the rate and
		/// loopback numbers stay fixed.
		/// </summary>
		public const string strCmd232SetRateToDUT = "test rs 232 set rate 115200 {0}\r";

		public const string strCmd232LoopbackToDUT = "test rs 232 loopback master 255 10 255 {0}\r";

		public const string strCmdLED = "test led delay 1\r";

		public const string strCmdLEDGreen = "test led ctrl green\r";

		/// <summary>
		/// Three placeholders, filled in order; the status form below takes just the first.
		/// </summary>
		public const string strCmdOpticGetInfo = "test optic get info {0} {1} {2}\r";

		public const string strCmdOpticStatus = "test optic get status {0}\r";

		/// <summary>
		/// The interface, address and netmask are all fixed in these three lines, and none of them
		/// is formatted; only strCmdEPONParaSet takes a value.
		/// </summary>
		public const string strCmdEPONNetmask = "ifconfig eth0:0 172.27.77.45 netmask 255.255.255.248\r";

		public const string strCmdPingEPON = "ping -c 3 172.27.77.42\r";

		public const string strCmdTelnetEPON = "telnet 172.27.77.42\r";

		public const string strCmdShowEPONPara = "show pon parameter\r";

		public const string strCmdEPONParaSet = "env_set mac {0}\r";

		public const string strCmdEPONLogin = "root\r";

		public const string strCmdEPONPsw = "<device-password>\r";

		public const string strCmdSystemEPON = "system\r";

		public const string strCmdShowEPONVersion = "show version\r";

		/// <summary>
		/// The CS8032 lines form their own login, MAC set/get and version group, separate from the
		/// root login used by the EPON lines above.
		/// </summary>
		public const string strCmdCS8032EPONLogin = "admin\r";

		public const string strCmdCS8032EPONPsw = "<onu-password>\r";

		public const string strCmdCS8032EPONMgmt = "mgmt\r";

		/// <summary>
		/// {0} is appended after "onu-mac set"; the get form below takes no argument.
		/// </summary>
		public const string strCmdCS8032EPONMacSet = "onu-mac set {0}\r";

		public const string strCmdCS8032EPONMacGet = "onu-mac get\r";

		public const string strCmdCS8032EPONShowVersion = "show-version\r";

		public const string strCmdUndoShutDown = "undo shutdown\r";

		public const string strCmdSpeedAuto = "speed auto\r";

		public const string strCmdDuplexAuto = "duplex auto\r";

		public const string strCmdUsingOnu = "using onu 1\r";

		public const string strCmdDHCPALL = "ip address dhcp-alloc\r";

		/// <summary>
		/// {0} follows "bind onuid", while the undo line takes no argument.
		/// </summary>
		public const string strCmdBindOnuidMAC = "bind onuid {0}\r";

		public const string strCmdUndoBindOnuid = "undo bind onuid\r";

		/// <summary>
		/// The olt interface is fixed per constant, so only 1/0/1 and 1/0/2 are covered.
		/// </summary>
		public const string strCmdDisplayInterOlt = "display onuinfo interface olt 1/0/1\r";

		public const string strCmdDisplayInterOlt2 = "display onuinfo interface olt 1/0/2\r";

		public const string strCmdPowerMode = "test power get mode\r";

		public const string strCmdPowerFeedbackOn = "test power feedback on\r";

		public const string strCmdPowerFeedbackOff = "test power feedback off\r";

		public const string strCmdGetSIMInfo = "test sim get info {0}\r";

		/// <summary>
		/// {0} sits between "sim" and "ping", and {1} ends the line.
		/// </summary>
		public const string strCmdSIMPing = "test sim {0} ping {1}\r";

		public const string strCmd4GChipCheck = "test chipcheck 4g\r";

		public const string strCmdUserSetMac = "mactool -S {0}\r";

		public const string strCmdUserGetMac = "mactool\r";

		public const string strCmdUserDownloadLogo = "download_logo {0}\r";

		public const string strCmdCleanCfg = "cleancfg\r";

		public const string strCmdUserDownloadLens = "downloadlensinfo {0}\r";

		public const string strCmdUserDispalyLens = "displaylensinfo\r";

		public const string strCmdUserClearLens = "clearlensinfo\r";

		public const string strCmdESSAutotestOn = "autotest on\r";

		/// <summary>
		/// Only the last value is formatted; the 2 after "on" is fixed, and the plain form above
		/// sends no numbers.
		/// </summary>
		public const string strCmdESSAutotestOnWithTime = "autotest on 2 {0}\r";

		public const string strCmdESSAutotestOff = "autotest off\r";

		public const string strCmdESSAutotestStatus = "autotest status\r";

		public const string strCmdDownloadLogo = "download logo {0}\r";

		public const string strCmdCheckLogo = "check logo {0}\r";

		/// <summary>
		/// Shares the "download cfginfo" prefix with strCmdDownloadCfginfo but takes one argument
		/// instead of three, so passing the wrong count fails or leaves the line short.
		/// </summary>
		public const string strCmdDownloadCfg = "download cfginfo {0}\r";

		public const string strCmdDownloadCfginfo = "download cfginfo {0} {1} {2}\r";

		public const string strCmdCheckCfginfo = "check cfginfo {0}\r";

		/// <summary>
		/// Takes two arguments, while strCmdSetDeviceIP4NVR further down takes one.
		/// </summary>
		public const string strCmdSetDeviceIP = "set deviceip {0} {1}\r";

		public const string strCmdGetDeviceIP = "get deviceip {0}\r";

		public const string strCmdMT = "mt\r";

		public const string strCmdCli = "cli\r";

		/// <summary>
		/// Carries the "y" on the same line, unlike strCmdDefaultConfig, which has no "y".
		/// </summary>
		public const string strCmdDefaultConfig4NVR = "clear information y\r";

		/// <summary>
		/// The all forms end in the fixed word "usball", where the other udisk and mice lines
		/// format {0}.
		/// </summary>
		public const string strCmdUSBAccessAll = "test usb access udisk usball\r";

		public const string strCmdUSBAccessUdisk = "test usb access udisk {0}\r";

		public const string strCmdUSBAccessMiceAll = "test usb access mice usball\r";

		public const string strCmdUSBAccessMice = "test usb access mice {0}\r";

		public const string strCmdBuzzer = "test buzzer {0}\r";

		public const string strCmdInfrared = "test infrared\r";

		public const string strCmdFanPower = "test fan {0}\r";

		public const string strCmdFanStatus = "test fan status\r";

		public const string strCmdFanControl = "test fan speed {0}\r";

		public const string strCmdPoePdStatusAll = "test poe pd_present\r";

		public const string strCmdPoeDisplayPowerAll = "display poe interface power\r";

		public const string strCmdPoeDisplayInterfaceAll = "display poe interface\r";

		/// <summary>
		/// Both the first and the second value are supplied by the caller; nothing but "ping" is
		/// fixed.
		/// </summary>
		public const string strCmdEthernetPingAll = "ping {0} {1}\r";

		/// <summary>
		/// {0} fills the slot before the fixed "0"; the open, close and autotest lines share this
		/// pattern.
		/// </summary>
		public const string strCmdTalkLocalOpen = "test talk local {0} 0 open\r";

		public const string strCmdTalkLocalClose = "test talk local {0} 0 close\r";

		public const string strCmdTalkAuto = "test talk autotest {0} 0\r";

		/// <summary>
		/// The audio file name is fixed in these four lines, and none of them takes an argument.
		/// </summary>
		public const string strCmdAudioDownload = "test talk download u.g711\r";

		public const string strCmdAudioDownloadStatus = "test talk display testtalk status u.g711\r";

		public const string strCmdAudioDecodeOpen = "test talk decode open 0 u.g711\r";

		public const string strCmdAudioDecodeClose = "test talk decode close 0 u.g711\r";

		public const string strCmdDisplayVersionAlarm = "display version alarmboard\r";

		public const string strCmdDisplayVersionFront = "display version frontboard\r";

		public const string strCmdDisplayVersionMain = "display version mainboard\r";

		public const string strCmdDisplayVersionKey = "display version keyboard\r";

		public const string strCmdDisplayVersionInterfaceboard = "display version interfaceboard\r";

		public const string strCmdLEDOff = "test led off\r";

		public const string strCmdLEDOn = "test led on\r";

		public const string strCmdLEDOpenall = "test led open all\r";

		public const string strCmdLEDForAll = "test led 1\r";

		public const string strCmdLEDRunOn = "test led run 1\r";

		public const string strCmdLEDRunOff = "test led run 0\r";

		public const string strCmdLEDNetOn = "test led net 1\r";

		public const string strCmdLEDNetOff = "test led net 0\r";

		public const string strCmdEthernetLink = "test ethernet {0} link mode\r";

		public const string strCmdMacGet = "test ethernet getmac\r";

		public const string strCmdMacSet = "test ethernet setmac {0}\r";

		public const string strCmdSataStatus = "test harddisk {0} status\r";

		public const string strCmdSataType = "test harddisk {0} type\r";

		/// <summary>
		/// strCmdSataAccess and strCmdSataaccess differ only by letter case; C# treats them as
		/// distinct names, and only the first adds the fixed 5 after "sector".
		/// </summary>
		public const string strCmdSataAccess = "test harddisk {0} sector 5\r";

		public const string strCmdSataaccess = "test harddisk {0} sector\r";

		public const string strCmdSataPowerOn = "test harddisk {0} power on\r";

		public const string strCmdSataPowerOff = "test harddisk {0} power off\r";

		public const string strCmdSataCapability = "display harddisk {0} info\r";

		/// <summary>
		/// The 4NVR forms place the fixed 0 right after "485", whereas the earlier strCmd485 lines
		/// put it at the end of the line.
		/// </summary>
		public const string strCmd485SetRateToDUT4NVR = "test 485 set rate 115200\r";

		public const string strCmd485LoopbackToDUTT4NVR = "test 485 0 loopback master 255 5 255\r";

		public const string strCmd485LoopbackToCtrlT4NVR = "test 485 0 loopback master 123 5 258\r";

		public const string strCmd485SetSlaveToDUT4NVR = "test 485 0 loopback slave\r";

		public const string strCmdOpenTftp = "test climode tftp y\r";

		public const string strCmdWatchdog = "test watchdog\r";

		public const string strCmdSetDeviceIP4NVR = "set deviceip {0}\r";

		public const string strCmdGetUuid = "get uuid\r";

		public const string strCmdDisplayLicense = "display license\r";

		public const string strCmdDownloadLicense = "download license {0}\r";

		/// <summary>
		/// These ACS lines format the target as {0}, where strCmdAlarmOn, strCmdAlarmOff and
		/// strCmdAlarmInput use the fixed word "all".
		/// </summary>
		public const string strACSCmdAlarmOn = "test alarm set output on {0}\r";

		public const string strACSCmdAlarmOff = "test alarm set output off {0}\r";

		public const string strACSCmdAlarmInput = "test alarm get input {0}\r";

		/// <summary>
		/// Two placeholders, filled in order after "loopback".
		/// </summary>
		public const string strACSCmdWiegand = "test wiegand loopback {0} {1}\r";

		public const string strACSCmdSetLockOn = "test lock set output on\r";

		public const string strACSCmdSetLockOff = "test lock set output off\r";

		public const string strACSCmdGetLockInputSen = "test lock get input sen\r";

		public const string strACSCmdGetLockInputButton = "test lock get input button\r";

		public const string strACSCmdGetLockInputAll = "test lock get input all\r";

		public const string strACSCmdWiFiSniff = "test wifi sniff {0}\r";

		public const string strACSCmdWiFiSearch = "test wifi search {0}\r";

		public const string strACSCmdBluetoothSearch = "test bluetooth search {0}\r";

		public const string strACSCmdBacklightCtrlOn = "test lcd backlight ctrl on\r";

		public const string strACSCmdBacklightCtrlOff = "test lcd backlight ctrl off\r";

		/// <summary>
		/// Both the value after "on" and the final value are formatted here.
		/// </summary>
		public const string strACSCmdIrledCtrlOn = "test irled ctrl on {0} {1}\r";

		public const string strACSCmdIrledCtrlOff = "test irled ctrl off {0}\r";

		public const string strACSCmdAudioOpen = "test audio inner open {0}\r";

		public const string strACSCmdAudioClose = "test audio inner close {0}\r";

		public const string strACSCmdDownloadWebLogo = "download logoinfo {0}\r";

		public const string strACSCmdDisplayWebLogo = "display logoinfo\r";

		public const string strACSCmdClearWebLogo = "clear logoinfo\r";

		public const string strACSCmdDownloadBootLogo = "download bootlogoinfo {0}\r";

		public const string strACSCmdDisplayBootLogo = "display bootlogoinfo\r";

		public const string strACSCmdClearBootLogo = "clear bootlogoinfo\r";

		public const string strACSCmdDownloadUILogo = "download uilogoinfo {0}\r";

		/// <summary>
		/// The UI logo display takes {0}, unlike the web and boot logo display lines.
		/// </summary>
		public const string strACSCmdDisplayUILogo = "display uilogoinfo {0}\r";

		public const string strACSCmdClearUILogo = "clear uilogoinfo\r";

		public const string strACSCmdWiegandCtrlHigh = "test io wiegand ctrl high {0}\r";

		public const string strACSCmdWiegandCtrlLow = "test io wiegand ctrl low {0}\r";

		public const string strACSCmdWiegandGetState = "test io wiegand get state {0}\r";

		/// <summary>
		/// The LCD and TP set lines append {0} after the field name, and their get lines take no
		/// argument.
		/// </summary>
		public const string strACSCmdSetLCD = "manuinfotool set LCD {0}\r";

		public const string strACSCmdGetLCD = "manuinfotool get LCD\r";

		public const string strACSCmdSetTP = "manuinfotool set TP {0}\r";

		public const string strACSCmdGetTP = "manuinfotool get TP\r";

		/// <summary>
		/// The trailing 0 is fixed in both gate lines.
		/// </summary>
		public const string strACSCmdIOGateCtrlHight = "test io gate ctrl high 0\r";

		public const string strACSCmdIOGateCtrlLow = "test io gate ctrl low 0\r";

		/// <summary>
		/// The capital "D" in "Download" is part of the literal and is sent exactly as written,
		/// unlike the lowercase download lines.
		/// </summary>
		public const string strCmdSetRSAKey = "Download smartlicense RSA {0}\r";

		/// <summary>
		/// Two placeholders, filled in order after "smartlicense".
		/// </summary>
		public const string strCmdUploadSmartlicense = "upload smartlicense {0} {1}\r";

		public const string strCmdDownloadBGLicense = "download smartlicense license {0}\r";
	}
}
