<%@ Application Inherits="SoldaVio.MvcApplication" Language="C#" %>
