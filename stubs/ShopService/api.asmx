<%-- Stand-in for the web shop server's api.asmx (see Program.cs): the SOAP service class Api in bin/ShopService.exe. --%>
<%@ WebService Language="C#" Class="ShopService.Api, ShopService" %>
