<h1>Business Intelligence Center</h1>
