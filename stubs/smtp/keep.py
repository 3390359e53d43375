# Stand-in for the mail server the report mail goes to (SMTP, Debian's python3-aiosmtpd):
# every message is kept as <folder>/<n>_<recipient>.eml, one file per envelope recipient.
import os


class Keep:
    def __init__(self, folder):
        self.folder = folder
        os.makedirs(folder, exist_ok=True)

    @classmethod
    def from_cli(cls, parser, *args):
        return cls(*args)

    async def handle_DATA(self, server, session, envelope):
        n = len(os.listdir(self.folder))
        for i, rcpt in enumerate(envelope.rcpt_tos):
            with open(os.path.join(self.folder, "%d_%s.eml" % (n + i, rcpt)), "wb") as f:
                f.write(envelope.original_content)
        return "250 OK"
