/*
 * Declares the shared enums for command categories, device models and submodels, communication
 * links and memory element types; none has explicit values, so each member's number is its
 * position from zero.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Ink;
using ViewModels;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using MideZa.Logic;
using NetTools;
using System.Net.NetworkInformation;
using CommonLib;
using System.Windows.Threading;

namespace MideZa {
    public enum CommandKind { None, GlobalVar, Memory, Project, LocalVar, Logic, UserProject, UserLocalVar, UserLogic, UserFunction }
    /// <summary>
    /// Count sits after the four models, so it equals 4 and can size per-model tables.
    /// </summary>
    public enum EnumModel { DIO32R, PL42, PL17, PL8, Count }
    public enum EnumSubModel { Normal, Temperature }
    public enum EnumComm { RS232, LAN, WIFI, MASTER, Count }
    public enum EnumMemoryType { WORD, DWORD, FLOAT, BYTE }
}
