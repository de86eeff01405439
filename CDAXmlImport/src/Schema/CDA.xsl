<?xml version="1.0" encoding="utf-8"?>
<!-- CDA.xsl: CDA ビューアが画像診断レポートを HTML で表示するためのスタイルシート。
     患者、検査（文書ID・日付・オーダ）と、各セクションの見出しと本文を表にする。 -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:cda="urn:hl7-org:v3">
  <xsl:output method="html" encoding="utf-8" indent="yes" />

  <xsl:template match="/cda:ClinicalDocument">
    <html>
      <head>
        <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
        <title>画像診断レポート</title>
        <style>
          body { font-family: sans-serif; font-size: 10pt; }
          table { border-collapse: collapse; margin-bottom: 8px; }
          th, td { border: 1px solid #999; padding: 2px 6px; text-align: left; vertical-align: top; }
          th { background: #e8e8f0; }
          td { white-space: pre-wrap; }
        </style>
      </head>
      <body>
        <h2>患者</h2>
        <xsl:apply-templates select="cda:recordTarget/cda:patientRole" />
        <h2>検査</h2>
        <table>
          <tr><th>レポートID</th><td><xsl:value-of select="cda:id/@extension" /></td></tr>
          <tr><th>版番号</th><td><xsl:value-of select="cda:versionNumber/@value" /></td></tr>
          <tr><th>日付</th><td><xsl:value-of select="cda:effectiveTime/@value" /></td></tr>
          <tr><th>オーダ番号</th><td><xsl:value-of select="cda:inFulfillmentOf/cda:order/cda:id/@extension" /></td></tr>
        </table>
        <xsl:apply-templates select="cda:component/cda:structuredBody/cda:component/cda:section" />
      </body>
    </html>
  </xsl:template>

  <xsl:template match="cda:patientRole">
    <table>
      <tr><th>患者ID</th><td><xsl:value-of select="cda:id/@extension" /></td></tr>
      <xsl:for-each select="cda:patient/cda:name">
        <tr>
          <th>氏名（<xsl:value-of select="@use" />）</th>
          <td><xsl:value-of select="cda:family" /><xsl:text> </xsl:text><xsl:value-of select="cda:given" /></td>
        </tr>
      </xsl:for-each>
      <tr><th>性別</th><td><xsl:value-of select="cda:patient/cda:administrativeGenderCode/@displayName" /></td></tr>
      <tr><th>生年月日</th><td><xsl:value-of select="cda:patient/cda:birthTime/@value" /></td></tr>
    </table>
  </xsl:template>

  <xsl:template match="cda:section">
    <h3><xsl:value-of select="cda:title" /></h3>
    <table>
      <xsl:for-each select="cda:component/cda:section">
        <tr><th><xsl:value-of select="cda:title" /></th><td><xsl:value-of select="cda:text" /></td></tr>
      </xsl:for-each>
      <xsl:for-each select="cda:entry/cda:observationMedia">
        <tr><th><xsl:value-of select="@ID" /></th><td><xsl:value-of select="cda:value/cda:reference/@value" /></td></tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
