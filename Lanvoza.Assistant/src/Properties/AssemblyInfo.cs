using System.Reflection;
using System.Runtime.InteropServices;

// 程序集的常规信息，关于对话框从这里读取名称、版本、版权和说明
[assembly: AssemblyTitle("Lanvoza助理")]
[assembly: AssemblyDescription("网店助理：在本地管理网店的商品，批量编辑、导入导出，并与网店同步资料、下载和上传商品。")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Lanvoza")]
[assembly: AssemblyProduct("Lanvoza助理")]
[assembly: AssemblyCopyright("Copyright © Lanvoza")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
