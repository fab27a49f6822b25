<%@ WebHandler Language="C#" Class="SoldaVio.Verify" %>
