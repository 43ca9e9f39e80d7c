<%@ Page Language="C#" AutoEventWireup="true" CodeFile="SearchAjax.aspx.cs" Inherits="management_SearchAjax" %>
